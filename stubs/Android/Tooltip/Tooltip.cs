// Stand-in for the Tooltip library (it.sephiroth.android.library.tooltip): a tooltip is shown by the host as a
// window with its text; a tap on it closes it and tells the callback.
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Widget;

namespace IT.Sephiroth.Android.Library.Tooltip
{
	public class Tooltip : Java.Lang.Object
	{
		public static ITooltipView Make(Context context, Builder builder) => new TooltipView(context, builder);

		public interface ITooltipView : IJavaObject
		{
			void Show();
			void Hide();
			void SetTextColor(int color);
		}

		public interface ICallback : IJavaObject
		{
			void OnTooltipClose(ITooltipView tooltip, bool fromUser, bool containsTouch);
			void OnTooltipFailed(ITooltipView view);
			void OnTooltipShown(ITooltipView view);
			void OnTooltipHidden(ITooltipView view);
		}

		public sealed class Gravity : Java.Lang.Object
		{
			readonly string name;
			Gravity(string name) { this.name = name; }
			public static readonly Gravity Left = new Gravity("LEFT"), Right = new Gravity("RIGHT"), Top = new Gravity("TOP"), Bottom = new Gravity("BOTTOM"), Center = new Gravity("CENTER");
			public override string ToString() => name;
		}

		public class ClosePolicy : Java.Lang.Object
		{
			/// <summary>
			/// Both policies return the policy unchanged in this stub, unlike the library, where
			/// they set whether a touch inside or outside the tooltip closes it and is consumed.
			/// </summary>
			public ClosePolicy InsidePolicy(bool close, bool consume) => this;
			public ClosePolicy OutsidePolicy(bool close, bool consume) => this;
		}

		public class AnimationBuilder : Java.Lang.Object
		{
			public static readonly AnimationBuilder Default = new AnimationBuilder(), Slow = new AnimationBuilder();
		}

		public class Builder : Java.Lang.Object
		{
			public Builder(int id) { Id = id; }
			internal int Id { get; }
			internal string TextValue { get; private set; }
			internal ICallback Callback { get; private set; }
			/// <summary>
			/// Anchor, close policy with its timeout, delays, width, arrow, overlay, style and
			/// animation are ignored here, so Show appears at once and never times out, unlike the
			/// library's builder, which keeps and applies them.
			/// </summary>
			public Builder Anchor(Point point, Gravity gravity) => this;
			public Builder ClosePolicy(ClosePolicy policy, long timeout) => this;
			public Builder ActivateDelay(long ms) => this;
			public Builder ShowDelay(long ms) => this;
			public Builder Text(string text) { TextValue = text; return this; }
			public Builder MaxWidth(int maxWidth) => this;
			public Builder WithArrow(bool arrow) => this;
			public Builder WithOverlay(bool overlay) => this;
			public Builder WithStyleId(int styleId) => this;
			public Builder FloatingAnimation(AnimationBuilder animation) => this;
			public Builder WithCallback(ICallback callback) { Callback = callback; return this; }
			public Builder Build() => this;
		}

		class TooltipView : Java.Lang.Object, ITooltipView
		{
			readonly Builder builder;
			readonly TextView text;
			readonly Popup popup;

			public TooltipView(Context context, Builder builder)
			{
				this.builder = builder;
				text = new TextView(context) { Text = builder.TextValue };
				text.Click += (s, e) => Close(true, true);
				popup = new Popup("tooltip", text, () => Close(true, false));
			}

			public bool IsShown => StandIn.Windows.Contains(popup);
			public void SetTextColor(int color) => text.SetTextColor(new Color(color));

			public void Show()
			{
				if (IsShown)
					return;
				StandIn.Show(popup);
				builder.Callback?.OnTooltipShown(this);
			}

			void Close(bool fromUser, bool containsTouch)
			{
				if (!IsShown)
					return;
				StandIn.Close(popup);
				builder.Callback?.OnTooltipClose(this, fromUser, containsTouch);
				builder.Callback?.OnTooltipHidden(this);
			}

			public void Hide() => Close(false, false);
		}
	}
}
