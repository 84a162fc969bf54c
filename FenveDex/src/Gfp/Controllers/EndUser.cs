/*
 * Abstract data controller holding an end user's first name, family name, phone and mail
 * properties; subclasses create them and register them for disposal through
 * AddDisposableProperties.
 */
namespace NorvaTro.Gfp.Controllers
{
	public abstract class EndUser : Data
	{
		public GfpProperty<string> FirstName { get; protected set; }

		public GfpProperty<string> FamilyName { get; protected set; }

		public GfpProperty<string> Phone { get; protected set; }

		public GfpProperty<string> Mail { get; protected set; }

		protected void AddDisposableProperties() => AddDisposables(FirstName, FamilyName, Phone, Mail);
	}
}
