/*
 * Shows an ImageTintView as an Android ImageView whose drawable, loaded from the element's Source,
 * is recolored with the element's Foreground color. The native ImageView is created when the first
 * element attaches. The drawable is rebuilt on attach and whenever Source or Foreground changes. A
 * disposed flag stops any rebuild once disposal has begun.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Handlers.Compatibility;
using Microsoft.Maui.Controls.Platform;
using FENVOVEL.Elements;
using System.ComponentModel;
using PorterDuff = Android.Graphics.PorterDuff;
using ResourceManager = Microsoft.Maui.Controls.Compatibility.Platform.Android.ResourceManager;

namespace FENVOVEL.Android.CustomRenderers;

public class ImageTintViewCustomRenderer : ViewRenderer<ImageTintView, ImageView>
{
	#region Member variables

// Flag to indicate whether the renderer has been disposed.
	private bool _isDisposed;

	#endregion

	#region .ctor

	public ImageTintViewCustomRenderer(Context context)
		: base(context)
	{
	}

	#endregion

	#region Overrides

	protected override void Dispose(bool disposing)
	{
		if (_isDisposed)
		{
			return;
		}

		// The flag is set before base.Dispose runs, so a repeated Dispose call returns early and
		// SetUpImageTint does nothing from then on.
		_isDisposed = true;

		base.Dispose(disposing);
	}

	protected override void OnElementChanged(ElementChangedEventArgs<ImageTintView> e)
	{
		base.OnElementChanged(e);

		if (e.OldElement is null)
		{
			// A new ImageView is created only when no element was attached before; when one
			// element replaces another, the existing control is reused.
			SetNativeControl(new ImageView(Context));
		}

		SetUpImageTint();
	}

	protected override void OnElementPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		base.OnElementPropertyChanged(sender, e);

		if (e.PropertyName == ImageTintView.SourceProperty.PropertyName || e.PropertyName == ImageTintView.ForegroundProperty.PropertyName)
		{
			SetUpImageTint();
		}
	}

	#endregion

	#region Private methods

	private void SetUpImageTint()
	{
		if (!_isDisposed && !string.IsNullOrWhiteSpace(Element?.Source))
		{
			// The control might have been disposed between the null check and here, so it's checked again.
			var nativeDrawable = Context is null ? null : ResourceManager.GetDrawable(Context, Element.Source)?.Mutate();
			if (nativeDrawable is not null && Element.Foreground is not null)
			{
				// Mutate gives this drawable its own state, so the filter does not tint other
				// users of the same resource; SrcAtop paints the color only over the image's
				// non-transparent pixels, keeping its shape.
				nativeDrawable.SetColorFilter(new PorterDuffColorFilter(Element.Foreground.ToAndroid(), PorterDuff.Mode.SrcAtop!));
				nativeDrawable.Alpha = Element.Foreground.ToAndroid().A;
			}

			Control?.SetImageDrawable(nativeDrawable);

			((IVisualElementController?)Element)?.PlatformSizeChanged();
		}
	}

	#endregion
}
