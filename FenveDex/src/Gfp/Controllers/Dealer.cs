/*
 * Abstract data controller exposing a dealer's mail, name, phone and URL properties, which
 * subclasses assign and register for disposal through AddDisposableProperties.
 */
namespace NorvaTro.Gfp.Controllers
{
	public abstract class Dealer : Data
	{
		public GfpProperty<string> Mail { get; protected set; }

		public GfpProperty<string> Name { get; protected set; }

		public GfpProperty<string> Phone { get; protected set; }

		public GfpProperty<string> Url { get; protected set; }

		protected void AddDisposableProperties() => AddDisposables(Mail, Name, Phone, Url);
	}
}
