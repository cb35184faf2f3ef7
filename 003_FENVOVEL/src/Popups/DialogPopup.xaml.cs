/*
 * Shows a Syncfusion popup with a title, a message, an OK command and an optional cancel command,
 * using itself as the binding context. The constructor stores the texts, an optional action and
 * StaysOpen. A caller can await Result.Task: OK runs the action and then completes it with true,
 * cancel completes it with false, and both then close the popup.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using Syncfusion.XForms.PopupLayout;
using System.Runtime.CompilerServices;

namespace FENVOVEL.Popups
{
	public partial class DialogPopup : SfPopupLayout
	{
		public static readonly BindableProperty TitleProperty = BindableProperty.Create(
			nameof(Title), typeof(string), typeof(DialogPopup), null, BindingMode.TwoWay);

		public static readonly BindableProperty MessageProperty = BindableProperty.Create(
			nameof(Message), typeof(string), typeof(DialogPopup), null, BindingMode.TwoWay);

		public static readonly BindableProperty OkTextProperty = BindableProperty.Create(
			nameof(OkText), typeof(string), typeof(DialogPopup), null, BindingMode.TwoWay);

		public static readonly BindableProperty CancelTextProperty = BindableProperty.Create(
			nameof(CancelText), typeof(string), typeof(DialogPopup), null, BindingMode.TwoWay);

		public static readonly BindableProperty OkActionProperty = BindableProperty.Create(
			nameof(OkAction), typeof(Action), typeof(DialogPopup), null, BindingMode.TwoWay);

		#region Fields
		/// <summary>
		/// A TaskCompletionSource can be completed only once, so one popup answers one choice
		/// unless Result is given a fresh source.
		/// </summary>
		TaskCompletionSource<bool> _tcs = new TaskCompletionSource<bool>();
		#endregion

		public DialogPopup(string message, string title = null, string okText = null, string cancelText = null, bool staysOpen = false, Action action = null)
		{
			InitializeComponent();
			Title = title;
			Message = message;
			OkText = okText;
			CancelText = cancelText;
			OkAction = action;
			StaysOpen = staysOpen;

			// Makes the XAML bindings resolve against this popup's own properties.
			BindingContext = this;

		}

		#region Properties
		public string Title
		{
			get => (string)GetValue(TitleProperty);
			set
			{
				// Skips an unchanged value so no change notification is raised for it.
				if (Equals(Title, value))
					return;
				SetValue(TitleProperty, value);
				OnPropertyChanged();
			}
		}

		public string Message
		{
			get => (string)GetValue(MessageProperty);
			set
			{
				if (Equals(Message, value))
					return;
				SetValue(MessageProperty, value);
				OnPropertyChanged();
			}
		}

		public string OkText
		{
			get => (string)GetValue(OkTextProperty);
			set
			{
				if (Equals(OkText, value))
					return;
				SetValue(OkTextProperty, value);
				OnPropertyChanged();
			}
		}

		public string CancelText
		{
			get => (string)GetValue(CancelTextProperty);
			set
			{
				if (Equals(CancelText, value))
					return;
				SetValue(CancelTextProperty, value);
				// HasMultipleCommands is derived from CancelText, so its bindings are refreshed
				// here too.
				OnPropertyChanged(nameof(HasMultipleCommands));
				OnPropertyChanged();
			}
		}


		public Action OkAction
		{
			get => (Action)GetValue(OkActionProperty);
			set
			{
				if (Equals(OkAction, value))
					return;
				SetValue(OkActionProperty, value);
				OnPropertyChanged(nameof(OkCommand));
				OnPropertyChanged();
			}
		}

		public ICommand OkCommand
		{
			get
			{
				// Each read builds a new Command, and OkAction and Result are read only when it
				// executes.
				return new Command(obj =>
				{
					// The caller's action runs before the result is set and the popup closes.
					OkAction?.Invoke();
					Result.SetResult(true);
					IsOpen = false;
				});
			}
		}

		public ICommand CancelCommand
		{
			get
			{
				return new Command(obj =>
				{
					Result.SetResult(false);
					IsOpen = false;
				});
			}
		}

		public TaskCompletionSource<bool> Result
		{
			get => _tcs;
			set
			{
				if (Equals(Result, value))
					return;

				_tcs = value;
				OnPropertyChanged(nameof(OkCommand));
				OnPropertyChanged(nameof(CancelCommand));
				OnPropertyChanged();
			}
		}

		public double WidthRequest
		{
			get
			{
				// Orientation is read on each get; a later rotation does not raise a change
				// notification.
				if (Device.Idiom == TargetIdiom.Tablet || DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape)
				{
					return 500.0;
				}
				else
				{
					// -1 asks for no explicit width.
					return -1;
				}

			}
		}

		public bool HasMultipleCommands
		{
			get
			{
				// For example, a CancelText of "No" gives true, while null or "" leaves only OK.
				return !string.IsNullOrEmpty(CancelText);
			}
		}

		#endregion
	}
}
