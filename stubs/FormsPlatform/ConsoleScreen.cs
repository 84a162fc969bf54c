// Stands in for the Xamarin.Forms renderer: prints the page on top as numbered lines and turns typed commands
// into the same handler and command calls a finger on the phone's screen would cause.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NorvaTro.Stubs.Forms
{
	/// <summary>
	/// A console screen for Application.Current. Commands: tap N, touch N X Y [pressed|moved|released], type N TEXT,
	/// slide N VALUE, back, menu, snap N FILE.png, sleep, resume, show, quit. A pending alert or action sheet takes the next line as its answer.
	/// A date picker (a view with a settable DateTime Date) shows as "Date" and takes `type N yyyy-MM-dd`.
	/// A chart (a view with Series) prints each visible series' points; a carousel (ItemsSource and SelectedIndex) its items.
	/// A canvas view (SKCanvasView) is touched through its public bool SendTouch(SKTouchAction, SKPoint) and drawn to a file through its public Snap(string file).
	/// </summary>
	public sealed class ConsoleScreen : IDisposable
	{
		const string Help = "commands: tap N | touch N X Y [pressed|moved|released] | type N TEXT | slide N VALUE | back | menu | snap N FILE.png | sleep | resume | show | quit";

		readonly TextWriter output;
		readonly List<(object target, int index)> numbered = new List<(object, int)>();
		List<Page> pages = new List<Page>();
		Page top;
		AlertArguments alert;
		ActionSheetArguments sheet;
		int urisShown;
		static readonly MethodInfo PageDisappearing = typeof(Application).GetMethod("OnPageDisappearing", BindingFlags.NonPublic | BindingFlags.Instance);

		/// <summary>True once `quit` was typed or the app asked to quit.</summary>
		public bool Quitting { get; private set; }

		public ConsoleScreen(TextWriter output)
		{
			this.output = output;
			MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => Device.BeginInvokeOnMainThread(() => { alert = args; WriteAlert(); }));
			MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => Device.BeginInvokeOnMainThread(() => { sheet = args; WriteAlert(); }));
			ConsolePlatform.QuitRequested += OnQuit;
		}

		void OnQuit() => Quitting = true;

		public void Dispose()
		{
			MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
			MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
			ConsolePlatform.QuitRequested -= OnQuit;
		}

		/// <summary>Shows the app, then runs each input line as a command until `quit`, the app quits or the input ends.
		/// While it runs, a change of the page on top shows the new page by itself.</summary>
		public void Run(TextReader input)
		{
			ConsolePlatform.Invoke(Show);
			Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
			{
				if (!Quitting && (!Chain(out Page now).SequenceEqual(pages) || now != top))
					Show();
				return !Quitting;
			});
			string line;
			while (!Quitting && (line = input.ReadLine()) != null)
				Execute(line);
			Quitting = true;
		}

		/// <summary>Runs one command on the main thread, then shows the page on top.</summary>
		public void Execute(string line)
		{
			ConsolePlatform.Invoke(() => Command(line.Trim()));
			if (!Quitting)
				ConsolePlatform.Invoke(Show);
		}

		void Command(string line)
		{
			if (alert != null || sheet != null)
			{
				Answer(line);
				return;
			}
			string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			string verb = words.Length > 0 ? words[0].ToLowerInvariant() : "show";
			if (verb == "show")
				return;
			if (verb == "quit")
				Quitting = true;
			else if (verb == "back")
				Back();
			else if (verb == "menu")
				Menu();
			else if (verb == "sleep")
				Application.Current.SendSleep();    // the phone puts the app in the background
			else if (verb == "resume")
				Application.Current.SendResume();
			else if (words.Length < 2 || !int.TryParse(words[1], out int n) || n < 1 || n > numbered.Count)
				output.WriteLine(words.Length < 2 ? Help : $"no element {words[1]}");
			else if (numbered[n - 1].target is VisualElement disabled && !disabled.IsEnabled)
				output.WriteLine($"[{n}] is disabled");
			else if (verb == "tap")
				Tap(numbered[n - 1].target, numbered[n - 1].index, n);
			else if (verb == "type" && numbered[n - 1].target is InputView input)
				Type(input, words.Length > 2 ? words[2] : "");
			else if (verb == "type" && DateOf(numbered[n - 1].target) is PropertyInfo date && words.Length > 2 && DateTime.TryParse(words[2], CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime day))
				date.SetValue(numbered[n - 1].target, day);     // a date picker's wheels turned to that day
			else if (verb == "slide" && numbered[n - 1].target is Slider slider && words.Length > 2 && double.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
			{
				((ISliderController)slider).SendDragStarted();
				slider.Value = value;
				((ISliderController)slider).SendDragCompleted();
			}
			else if (verb == "touch" && words.Length > 2)
				Touch((Element)numbered[n - 1].target, words[2].Split(' ', StringSplitOptions.RemoveEmptyEntries));
			else if (verb == "snap" && words.Length > 2)
				Snap((Element)numbered[n - 1].target, words[2]);
			else
				output.WriteLine(Help);
		}

		void Answer(string line)
		{
			if (alert != null)
			{
				var args = alert;
				alert = null;
				args.SetResult(args.Accept != null && (Same(line, args.Accept) || Same(line, "yes") || Same(line, "y")));
				return;
			}
			var choice = sheet;
			sheet = null;
			var buttons = SheetButtons(choice);
			choice.SetResult(int.TryParse(line, out int n) && n >= 1 && n <= buttons.Count ? buttons[n - 1]
				: buttons.FirstOrDefault(b => Same(b, line)) ?? choice.Cancel);
		}

		static bool Same(string a, string b) => string.Equals(a.Trim(), b, StringComparison.OrdinalIgnoreCase);

		static List<string> SheetButtons(ActionSheetArguments args) =>
			new[] { args.Destruction }.Concat(args.Buttons ?? Enumerable.Empty<string>()).Append(args.Cancel).Where(b => b != null).ToList();

		void WriteAlert()
		{
			if (alert != null)
				output.WriteLine($"ALERT {alert.Title}: {alert.Message} [{alert.Accept ?? alert.Cancel}{(alert.Accept != null ? "/" + alert.Cancel : "")}] (next line answers: {alert.Accept ?? "any"} or yes accepts)");
			else if (sheet != null)
				output.WriteLine($"CHOOSE {sheet.Title}: " + string.Join(" ", SheetButtons(sheet).Select((b, i) => $"{i + 1}) {b}")) + " (next line answers: number or text)");
		}

		void Tap(object target, int index, int n)
		{
			switch (target)
			{
				case Button button:
					button.SendPressed();
					button.SendReleased();
					button.SendClicked();
					break;
				case ImageButton image:
					image.SendPressed();
					image.SendReleased();
					image.SendClicked();
					break;
				case Switch toggle:
					toggle.IsToggled = !toggle.IsToggled;
					break;
				case ListView list:
					list.NotifyRowTapped(index, list.TemplatedItems[index]);
					break;
				case SelectableItemsView items:
					items.SelectedItem = items.ItemsSource.Cast<object>().ElementAt(index);
					break;
				case CarouselView carousel:
					carousel.Position = index;
					break;
				case View carousel when carousel.GetType().GetProperty("SelectedIndex") is PropertyInfo selected:
					selected.SetValue(carousel, index);
					break;
				case IMenuItemController item:
					item.Activate();
					break;
				case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
					foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
						tap.SendTapped(view);
					break;
				default:
					output.WriteLine($"[{n}] does not take taps");
					break;
			}
		}

		/// <summary>As a finger does: the field takes the focus, gets the text and its return key, then gives the focus up (Focused, Completed, Unfocused).</summary>
		static void Type(InputView input, string text)
		{
			input.SetValue(VisualElement.IsFocusedPropertyKey, true);
			((IElementController)input).SetValueFromRenderer(InputView.TextProperty, text);     // as a renderer does: a one-way binding stays
			(input as Entry)?.SendCompleted();
			(input as Editor)?.SendCompleted();
			input.SetValue(VisualElement.IsFocusedPropertyKey, false);
		}

		/// <summary>Touches the canvas through its public bool SendTouch(SKTouchAction, SKPoint); X Y are in the canvas's
		/// own (surface) coordinates. Without an action: Pressed, then Released if the press was taken.</summary>
		void Touch(Element view, string[] words)
		{
			var send = view.GetType().GetMethod("SendTouch");
			if (send == null)
			{
				output.WriteLine("that view takes no touches");
				return;
			}
			var parameters = send.GetParameters();
			var actions = (words.Length > 2 ? new[] { words[2] } : new[] { "Pressed", "Released" }).Select(name => Enum.TryParse(parameters[0].ParameterType, name, true, out object action) ? action : null).ToList();
			if (words.Length < 2 || actions.Contains(null) || !float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
				|| !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
			{
				output.WriteLine(Help);
				return;
			}
			object point = Activator.CreateInstance(parameters[1].ParameterType, x, y);
			foreach (object action in actions)
				if (!(bool)send.Invoke(view, BindingFlags.DoNotWrapExceptions, null, new[] { action, point }, null))
				{
					output.WriteLine($"the canvas did not take the {action} touch");
					return;
				}
		}

		/// <summary>Asks the view to draw itself into a PNG through its public Snap(string file).</summary>
		void Snap(Element view, string file)
		{
			var snap = view.GetType().GetMethod("Snap", new[] { typeof(string) });
			if (snap == null)
			{
				output.WriteLine("that view cannot be drawn to a file");
				return;
			}
			snap.Invoke(view, BindingFlags.DoNotWrapExceptions, null, new object[] { file }, null);
			output.WriteLine($"drawn into {file}");
		}

		void Back()
		{
			var main = Application.Current.MainPage;
			var modals = main.Navigation.ModalStack;
			if (modals.Count > 0)
			{
				if (!modals[modals.Count - 1].SendBackButtonPressed())
					main.Navigation.PopModalAsync();
			}
			else if (!main.SendBackButtonPressed())
				output.WriteLine("nothing to go back to (a phone would leave the app)");
		}

		void Menu()
		{
			var flyout = pages.OfType<FlyoutPage>().FirstOrDefault();
			if (flyout == null)
				output.WriteLine("this page has no menu");
			else
				flyout.IsPresented = !flyout.IsPresented;
		}

		/// <summary>The pages on screen, outermost first (a flyout page's flyout and detail both); `shown` is the one printed.</summary>
		static List<Page> Chain(out Page shown)
		{
			var list = new List<Page>();
			shown = null;
			var main = Application.Current?.MainPage;
			var modals = main?.Navigation.ModalStack;
			for (Page page = modals?.Count > 0 ? modals[modals.Count - 1] : main; page != null; )
			{
				list.Add(page);
				if (page is FlyoutPage flyout)
				{
					list.Add(flyout.Flyout);
					if (flyout.IsPresented && shown == null)
						shown = flyout.Flyout;
					page = flyout.Detail;
				}
				else
					page = (page as IPageContainer<Page>)?.CurrentPage;
			}
			shown = shown ?? list.LastOrDefault();
			return list;
		}

		/// <summary>Sends Appearing/Disappearing as pages come and go, lays them out on the screen and prints the one on top.</summary>
		void Show()
		{
			var now = Chain(out Page shown);
			foreach (var gone in Enumerable.Reverse(pages).Except(now).ToList())
			{
				gone.SendDisappearing();
				// A renderer hides a page when another is pushed over it, while it is still on the stack; one the app
				// has taken off the stack since, no longer reaching the app, tells the app here as it would have then.
				if (gone.Parent == null)
					PageDisappearing.Invoke(Application.Current, new object[] { gone });
			}
			foreach (var come in now.Except(pages).ToList())
				come.SendAppearing();
			pages = now;
			top = shown;
			var bounds = new Rectangle(0, 0, ConsoleDeviceInfo.Width, ConsoleDeviceInfo.Height);
			foreach (var page in pages)
			{
				Enable(page);
				if (page is IFlyoutPageController flyout)
					flyout.FlyoutBounds = flyout.DetailBounds = bounds;
				page.Layout(bounds);
			}
			numbered.Clear();
			if (top == null)
			{
				output.WriteLine("== (no page) ==");
				return;
			}
			top.ForceLayout();
			output.WriteLine($"== {(string.IsNullOrEmpty(top.Title) ? top.GetType().Name : top.Title)} ==");
			foreach (var item in pages.Take(pages.IndexOf(top) + 1).SelectMany(p => p.ToolbarItems))
				if (item.Text != null || item.IconImageSource != null)
					Add(item, -1, "Toolbar", item.Text ?? Source(item.IconImageSource));
			Walk(top, false);
			lock (ConsolePlatform.OpenedUris)
				for (; urisShown < ConsolePlatform.OpenedUris.Count; urisShown++)
					output.WriteLine($"OPENED {ConsolePlatform.OpenedUris[urisShown]}");
			WriteAlert();
		}

		/// <summary>What a renderer does on creation: marks each element as having a platform view, so it measures.</summary>
		static void Enable(Element element)
		{
			if (element is VisualElement visual)
				visual.IsPlatformEnabled = true;
			foreach (var child in ((IElementController)element).LogicalChildren)
				Enable(child);
		}

		void Add(object target, int index, string kind, string text)
		{
			numbered.Add((target, index));
			output.WriteLine($"[{numbered.Count}] {kind}: {text}{(target is VisualElement v && !v.IsEnabled || target is MenuItem m && !m.IsEnabled ? " (disabled)" : "")}");
		}

		/// <summary>Prints an element and its children; `quiet` (inside a list item or a tappable view) leaves out plain labels.</summary>
		void Walk(Element element, bool quiet)
		{
			if (element is VisualElement visual && !visual.IsVisible)
				return;
			bool tappable = element is View v && !(element is Button || element is ImageButton) && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
			string tap = tappable ? " (tap)" : "";
			switch (element)
			{
				case Label label:
					if (!quiet || tappable)
						Add(label, -1, "Label" + tap, LabelText(label));
					return;
				case Button button:
					Add(button, -1, "Button", string.IsNullOrEmpty(button.Text) ? Source(button.ImageSource) : button.Text);
					return;
				case ImageButton image:
					Add(image, -1, "ImageButton", Source(image.Source));
					return;
				case Entry entry:
					Add(entry, -1, "Entry" + tap, InputText(entry, entry.IsPassword, entry.Placeholder));
					return;
				case Editor editor:
					Add(editor, -1, "Editor" + tap, InputText(editor, false, editor.Placeholder));
					return;
				case Switch toggle:
					Add(toggle, -1, "Switch" + tap, toggle.IsToggled ? "on" : "off");
					return;
				case Slider slider:
					Add(slider, -1, "Slider" + tap, FormattableString.Invariant($"{slider.Value:0.##} ({slider.Minimum:0.##}..{slider.Maximum:0.##})"));
					return;
				case ListView list:
					for (int i = 0; i < list.TemplatedItems.Count; i++)
					{
						var cell = list.TemplatedItems[i];
						Add(list, i, "Item", CellText(cell));
						foreach (var action in cell.ContextActions)
							Add(action, -1, "Action", action.Text);
						if (cell is ViewCell viewCell && viewCell.View != null)
							Walk(viewCell.View, true);
					}
					return;
				case ItemsView items:
					int index = 0;
					foreach (object item in items.ItemsSource ?? new object[0])
					{
						var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
						var content = template?.CreateContent() as View;
						if (content != null)
							content.BindingContext = item;
						Add(items, index++, "Item", content != null ? TextsIn(content) : item?.ToString());
					}
					return;
			}
			if (DateOf(element) != null)
			{
				Add(element, -1, "Date" + tap, $"{DateOf(element).GetValue(element):yyyy-MM-dd}");
				return;
			}
			if (element.GetType().GetProperty("Series")?.GetValue(element) is IEnumerable series)
			{
				// A chart: each visible series as its points, the x label and the value, a line each.
				foreach (object line in series)
					if (Read(line, "IsVisible") is true)
					{
						output.WriteLine($"Series: {Read(line, "Label")}");
						foreach (object point in Read(line, "ItemsSource") as IEnumerable ?? new object[0])
							output.WriteLine(FormattableString.Invariant($"  {Read(point, (string)Read(line, "XBindingPath"))}: {Read(point, (string)Read(line, "YBindingPath"))}"));
					}
				return;
			}
			if (Read(element, "SelectedIndex") is int selected && Read(element, "ItemsSource") is IEnumerable choices)
			{
				// A carousel (a view with ItemsSource and SelectedIndex): its items, the selected one marked; a tap swipes to one.
				int i = 0;
				foreach (object item in choices)
					Add(element, i, "Item", $"{Read(item, "ImageName") ?? item}{(i++ == selected ? " (selected)" : "")}");
				return;
			}
			if (IsCanvas(element.GetType()))
				Add(element, -1, "Canvas" + tap, FormattableString.Invariant($"{((View)element).Width:0}x{((View)element).Height:0}"));
			else if (tappable)
				Add(element, -1, element.GetType().Name + tap, TextsIn(element));
			foreach (var child in ((IElementController)element).LogicalChildren.ToList())
				Walk(child, quiet || tappable);
		}

		static object Read(object source, string property) => source?.GetType().GetProperty(property ?? "")?.GetValue(source);

		/// <summary>The date a date picker (a view with a settable DateTime Date) shows, or null.</summary>
		static PropertyInfo DateOf(object view) =>
			view is View && view.GetType().GetProperty("Date") is PropertyInfo date && date.PropertyType == typeof(DateTime) && date.CanWrite ? date : null;

		static bool IsCanvas(Type type) => type != null && (type.Name == "SKCanvasView" || IsCanvas(type.BaseType));

		static string LabelText(Label label) =>
			label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;

		static string InputText(InputView input, bool password, string placeholder) =>
			string.IsNullOrEmpty(input.Text) ? $"({placeholder})" : password ? new string('*', input.Text.Length) : input.Text;

		static string Source(ImageSource source) => (source as FileImageSource)?.File ?? source?.ToString();

		static string CellText(Cell cell)
		{
			switch (cell)
			{
				case TextCell text: return string.IsNullOrEmpty(text.Detail) ? text.Text : text.Text + " / " + text.Detail;
				case SwitchCell toggle: return toggle.Text + ": " + (toggle.On ? "on" : "off");
				case EntryCell entry: return entry.Label + ": " + entry.Text;
				case ViewCell view when view.View != null: return TextsIn(view.View);
				default: return cell.BindingContext?.ToString();
			}
		}

		/// <summary>The visible labels' text inside an element, in order.</summary>
		static string TextsIn(Element element)
		{
			if (element is VisualElement visual && !visual.IsVisible)
				return "";
			if (element is Label label)
				return LabelText(label);
			return string.Join(" ", ((IElementController)element).LogicalChildren.Select(TextsIn).Where(t => !string.IsNullOrEmpty(t)));
		}
	}
}
