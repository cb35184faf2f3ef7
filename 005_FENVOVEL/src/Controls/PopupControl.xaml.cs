/*
 * Shows a popup bound to a Models.Popup and, if VoiceOver is on when it opens, announces a new
 * page and moves screen-reader focus to the title label.
 */
using System;
using BraroNix.SystemInfo;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils.Markup;

namespace FENVOVEL.Controls;

public partial class PopupControl : Popup
{
	private readonly IA11yService _a11YService;

	public PopupControl(Models.Popup popup)
	{
		InitializeComponent();

		BindingContext = popup;
		_a11YService = App.Services.GetRequiredService<IA11yService>();
	}

	private void Popup_Opened(object? sender, EventArgs e)
	{
		try
		{
			if (SystemInfo.IsVoiceOver)
			{
				_a11YService.NotifyForNewPage();
				// Handler is null until the label has a native view, so null is passed then.
				_a11YService.SetFocus(LabelTitle.Handler?.PlatformView);
			}
		}
		catch
		{
			// ignore nullref errors
		}
	}
}
