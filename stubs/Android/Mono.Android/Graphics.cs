// Stand-in for Mono.Android's Android.Graphics (plain holders: colours, bitmaps sized from their PNG files, paints
// that measure text) and Android.Animation (animators set their end values and raise AnimationEnd).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics
{
	public struct Color
	{
		readonly uint argb;
		public Color(int argb) { this.argb = unchecked((uint)argb); }
		public Color(int r, int g, int b) : this(r, g, b, 255) { }
		public Color(int r, int g, int b, int a) { argb = (uint)(((a & 255) << 24) | ((r & 255) << 16) | ((g & 255) << 8) | (b & 255)); }
		public byte A => (byte)(argb >> 24);
		public byte R => (byte)(argb >> 16);
		public byte G => (byte)(argb >> 8);
		public byte B => (byte)argb;
		public int ToArgb() => unchecked((int)argb);
		public static implicit operator int(Color c) => c.ToArgb();
		public static Color Argb(int alpha, int red, int green, int blue) => new Color(red, green, blue, alpha);

		/// <summary>
		/// Unlike Android's parseColor, which also accepts colour names such as "red", only six- or
		/// eight-digit hex parses here, and the leading '#' may be left out.
		/// </summary>
		public static Color ParseColor(string s)
		{
			var hex = s.TrimStart('#');
			if (hex.Length == 6)
				hex = "FF" + hex;
			if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, null, out var v))
				throw new ArgumentException("Unknown color: " + s);
			return new Color(unchecked((int)v));
		}

		public static readonly Color Transparent = new Color(0, 0, 0, 0), Beige = new Color(245, 245, 220);
		public override string ToString() => "#" + argb.ToString("X8");
	}

	public class Point : Java.Lang.Object
	{
		public Point() { }
		public Point(int x, int y) { X = x; Y = y; }
		public int X;
		public int Y;
	}

	public class Rect : Java.Lang.Object
	{
		public Rect() { }
		public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Left, Top, Right, Bottom;
		public int Width() => Right - Left;
		public int Height() => Bottom - Top;
	}

	public enum Format { Translucent = -3 }

	public class Bitmap : Java.Lang.Object
	{
		public Bitmap(int width, int height) { Width = width; Height = height; }
		public int Width { get; }
		public int Height { get; }
		public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);
		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight);
		public Bitmap Copy(Config config, bool isMutable) => new Bitmap(Width, Height);

		public sealed class Config : Java.Lang.Object
		{
			Config() { }
			public static readonly Config Argb8888 = new Config(), Rgb565 = new Config(), Alpha8 = new Config();
		}
	}

	public static class BitmapFactory
	{
		// A PNG's size is read from its header; other files count as 1x1.
		public static Bitmap DecodeFile(string path)
		{
			if (path == null || !File.Exists(path))
				return null;
			var head = new byte[24];
			using (var f = File.OpenRead(path))
				f.Read(head, 0, head.Length);
			// Unlike Android, which returns null for a file it cannot decode, any file that is not
			// a PNG still yields a bitmap here.
			if (head[1] != 'P' || head[2] != 'N' || head[3] != 'G')
				return new Bitmap(1, 1);
			int Be(int o) => (head[o] << 24) | (head[o + 1] << 16) | (head[o + 2] << 8) | head[o + 3];
			return new Bitmap(Be(16), Be(20));
		}

		public static Bitmap DecodeResource(Resources res, int id) => DecodeFile(StandIn.Res.File("drawable", id) ?? StandIn.Res.File("mipmap", id));
	}

	public class Canvas : Java.Lang.Object
	{
		public Canvas(Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
		/// <summary>
		/// The drawing calls are empty, so unlike Android nothing is ever drawn into the bitmap.
		/// </summary>
		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) { }
		public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) { }
		public void DrawCircle(float cx, float cy, float radius, Paint paint) { }
		public void DrawARGB(int a, int r, int g, int b) { }
	}

	public class Paint : Java.Lang.Object
	{
		public Paint() { }
		public bool AntiAlias { get; set; }
		public bool FilterBitmap { get; set; }
		public bool Dither { get; set; }
		public Color Color { get; set; }
		public float TextSize { get; set; } = 42;
		public Typeface Typeface { get; set; }
		public Xfermode SetXfermode(Xfermode mode) => mode;
		public void SetShadowLayer(float radius, float dx, float dy, Color color) { }
		public void Set(Paint src) { AntiAlias = src.AntiAlias; Color = src.Color; TextSize = src.TextSize; Typeface = src.Typeface; }

		// Text width as a proportional font gives it: about 0.55 em per character.
		public float MeasureText(string text) => (text ?? "").Length * TextSize * 0.55f;

	}


	public class Xfermode : Java.Lang.Object { }

	public class PorterDuffXfermode : Xfermode
	{
		public PorterDuffXfermode(PorterDuff.Mode mode) { }
	}

	public class PorterDuff : Java.Lang.Object
	{
		public sealed class Mode : Java.Lang.Object
		{
			Mode() { }
			public static readonly Mode SrcIn = new Mode();
		}
	}

	public class Typeface : Java.Lang.Object
	{
		public string Source { get; private set; }
		public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface { Source = path };
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		public int IntrinsicWidth { get; protected set; } = -1;
		public int IntrinsicHeight { get; protected set; } = -1;
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable(Color color) { Color = color; }
		public Color Color { get; set; }
		public override string ToString() => Color.ToString();
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; IntrinsicWidth = bitmap?.Width ?? -1; IntrinsicHeight = bitmap?.Height ?? -1; }
		internal BitmapDrawable(int resId) : this(BitmapFactory.DecodeResource(null, resId)) { ResourceId = resId; }
		public Bitmap Bitmap { get; }
		internal int ResourceId { get; }
		public override string ToString() => ResourceId != 0 ? "@drawable/" + StandIn.Res.NameOf(ResourceId).Name : "bitmap";
	}

}

namespace Android.Animation
{
	public class Animator : Java.Lang.Object
	{
		bool running;
		public long Duration { get; set; } = 300;
		public event EventHandler AnimationEnd;
		public virtual Animator SetDuration(long duration) { Duration = duration; return this; }

		public void Start()
		{
			running = true;
			// Unlike Android, no frames run in between: the animator jumps straight to its end
			// values once Duration milliseconds have passed.
			StandIn.Loop.Post(() => { if (running) End(); }, Duration);
		}

		public void End()
		{
			running = false;
			Finish();
			AnimationEnd?.Invoke(this, EventArgs.Empty);
		}

		internal virtual void Finish() { }
	}

	public class ObjectAnimator : Animator
	{
		Java.Lang.Object target;
		string property;
		float[] values;

		public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
			=> new ObjectAnimator { target = target, property = propertyName, values = values };

		// The end value goes to the target's property of that name ("alpha" -> Alpha).
		internal override void Finish()
		{
			var p = target.GetType().GetProperty(char.ToUpperInvariant(property[0]) + property.Substring(1), BindingFlags.Public | BindingFlags.Instance);
			if (p != null && p.CanWrite && values.Length > 0)
				p.SetValue(target, values.Last());
		}
	}

	public class AnimatorSet : Animator
	{
		readonly List<Animator> items = new List<Animator>();
		/// <summary>
		/// Unlike Android's AnimatorSet, whose setDuration gives each child that length, this sets
		/// only the set's own Duration, which times a single end for every item.
		/// </summary>
		public new AnimatorSet SetDuration(long duration) { Duration = duration; return this; }
		public void PlayTogether(params Animator[] animators) => items.AddRange(animators);
		internal override void Finish() => items.ForEach(a => a.Finish());
	}
}
