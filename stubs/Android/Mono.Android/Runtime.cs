// Stand-in for Mono.Android's Java interop (Java.Lang, Java.Util, Android.Runtime incl. JNIEnv, Android.OS):
// Java objects are table entries, and JNIEnv dispatches by Java class and method name to stand-in Java classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Java.Lang
{
	public class Object : IJavaObject, IDisposable
	{
		IntPtr handle;

		/// <summary>
		/// Unlike Mono.Android, no Java instance is created: the handle is this object's one-based
		/// position in JNIEnv's table.
		/// </summary>
		public Object() { handle = JNIEnv.Register(this); }

		public Object(IntPtr handle, JniHandleOwnership transfer)
		{
			if (handle != IntPtr.Zero)
				SetHandle(handle, transfer);
			else if (!JNIEnv.IsBinding(GetType()))
				this.handle = JNIEnv.Register(this);
		}

		public IntPtr Handle => handle;
		protected virtual IntPtr ThresholdClass => IntPtr.Zero;
		protected virtual Type ThresholdType => GetType();
		public Class Class => Class.FromType(GetType());

		protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
		{
			handle = value;
			JNIEnv.SetPeer(value, this);
		}

		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class => JNIEnv.GetObject<T>(handle);
		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class => JNIEnv.GetObject<T>(handle);
		public void Dispose() { Dispose(true); }
		protected virtual void Dispose(bool disposing) { }

		public static implicit operator Object(string value) => value == null ? null : new String(value);
		public static implicit operator Object(int value) => new Box(value);
		public static explicit operator int(Object value) => Convert.ToInt32(((Box)value).Value);
		public static explicit operator string(Object value) => value?.ToString();
	}

	public class Box : Object
	{
		public Box(object value) { Value = value; }
		public object Value { get; }
		public override string ToString() => Convert.ToString(Value, CultureInfo.InvariantCulture);
		public override bool Equals(object obj) => obj is Box b && Equals(b.Value, Value);
		public override int GetHashCode() => Value?.GetHashCode() ?? 0;
	}

	public interface ICharSequence : IJavaObject, IEnumerable<char>
	{
		int Length();
		char CharAt(int index);
	}

	public sealed class String : Object, ICharSequence
	{
		readonly string value;
		public String(string value) { this.value = value ?? ""; }
		public int Length() => value.Length;
		public char CharAt(int index) => value[index];
		public IEnumerator<char> GetEnumerator() => value.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => value.GetEnumerator();
		public override string ToString() => value;
		public override bool Equals(object obj) => obj is String s && s.value == value;
		public override int GetHashCode() => value.GetHashCode();
	}

	public class Class : Object
	{
		public Type Type { get; private set; }
		public static Class FromType(Type type) => new Class { Type = type };
	}

	public interface IRunnable : IJavaObject
	{
		void Run();
	}

	public class Runnable : Object, IRunnable
	{
		readonly Action action;
		public Runnable(Action action) { this.action = action; }
		public virtual void Run() => action?.Invoke();
	}

	public class Exception : System.Exception
	{
		public Exception() { }
		public Exception(string message) : base(message) { }
	}

}

namespace Java.Util
{
	public class Locale : Java.Lang.Object
	{
		readonly CultureInfo culture;
		public Locale(string language) : this(language, "") { }
		public Locale(string language, string country)
		{
			Language = language ?? "";
			Country = country ?? "";
			try { culture = new CultureInfo(Country == "" ? Language : Language + "-" + Country); } catch (CultureNotFoundException) { culture = CultureInfo.InvariantCulture; }
		}
		Locale(CultureInfo ci)
		{
			culture = ci;
			Language = ci.TwoLetterISOLanguageName == "iv" ? "en" : ci.TwoLetterISOLanguageName;
			try { Country = ci.Name.Contains('-') ? new RegionInfo(ci.Name).TwoLetterISORegionName : ""; } catch (ArgumentException) { Country = ""; }
		}
		public static Locale Default => new Locale(CultureInfo.CurrentCulture);
		public string Language { get; }
		public string Country { get; }
		public override string ToString() => Country == "" ? Language : Language + "_" + Country;
	}

}

namespace Android.Runtime
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1 }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { Name = name; }
		public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
		public string Name { get; }
		public string Signature { get; set; }
		public string Connector { get; set; }
		public bool DoNotGenerateAcw { get; set; }
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	// Marks a stand-in Java class: the Java side of a bound library, reached only through JNIEnv.
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class JavaClassAttribute : Attribute
	{
		public JavaClassAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	[StructLayout(LayoutKind.Explicit)]
	public struct JValue
	{
		[FieldOffset(0)] internal bool z;
		[FieldOffset(0)] internal int i;
		[FieldOffset(0)] internal long j;
		[FieldOffset(0)] internal float f;
		[FieldOffset(0)] internal double d;
		[FieldOffset(0)] internal IntPtr l;
		public JValue(bool value) : this() { z = value; }
		public JValue(int value) : this() { i = value; }
		public JValue(long value) : this() { j = value; }
		public JValue(float value) : this() { f = value; }
		public JValue(double value) : this() { d = value; }
		public JValue(IntPtr value) : this() { l = value; }
		public JValue(IJavaObject value) : this() { l = value == null ? IntPtr.Zero : value.Handle; }
	}

	public static class JNINativeWrapper
	{
		/// <summary>
		/// The delegate comes back unchanged, without the wrapper Mono.Android adds to pass
		/// unhandled exceptions to the Android runtime.
		/// </summary>
		public static Delegate CreateDelegate(Delegate dlg) => dlg;
	}

	public static class Extensions
	{
		/// <summary>
		/// No Java-side instance check is made, so any resolvable handle is wrapped by the target
		/// type's (IntPtr, JniHandleOwnership) constructor, where Mono.Android would throw
		/// InvalidCastException for an object of the wrong Java class.
		/// </summary>
		public static T JavaCast<T>(this IJavaObject instance) where T : class, IJavaObject
			=> instance as T ?? (instance == null ? null : JNIEnv.GetObject<T>(instance.Handle));
	}

	public static class JNIEnv
	{
		sealed class ClassRef { public string Name; public Type Type; }
		sealed class Member { public string Name, Signature; public bool Static; }

		static readonly List<object> objects = new List<object>();
		static readonly Dictionary<IntPtr, object> peers = new Dictionary<IntPtr, object>();
		static readonly List<Member> members = new List<Member>();
		static Dictionary<string, Type> javaClasses;

		internal static IntPtr Register(object value)
		{
			lock (objects) { objects.Add(value); return (IntPtr)objects.Count; }
		}

		public static object Resolve(IntPtr handle)
		{
			lock (objects) return handle == IntPtr.Zero ? null : objects[(int)handle - 1];
		}

		internal static void SetPeer(IntPtr handle, object peer)
		{
			lock (objects) if (!ReferenceEquals(Resolve(handle), peer)) peers[handle] = peer;
		}

		internal static bool IsBinding(Type type)
		{
			for (var t = type; t != null && t.Assembly != typeof(JNIEnv).Assembly; t = t.BaseType)
				if (t.GetCustomAttribute<RegisterAttribute>(false)?.DoNotGenerateAcw == true)
					return true;
			return false;
		}

		public static T GetObject<T>(IntPtr handle) where T : class
		{
			if (handle == IntPtr.Zero)
				return null;
			lock (objects)
				if (peers.TryGetValue(handle, out var peer) && peer is T p)
					return p;
			var target = Resolve(handle);
			if (target is T t)
				return t;
			var type = typeof(T) == typeof(object) ? FromJava(target) : typeof(T);
			if (type.IsInterface || type.IsAbstract)
				type = type.Assembly.GetType(type.FullName + "Invoker") ?? type;
			var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
			if (ctor == null)
				throw new InvalidCastException($"{target?.GetType()} is not a {typeof(T)}");
			return (T)ctor.Invoke(new object[] { handle, JniHandleOwnership.DoNotTransfer });
		}

		// The managed binding type that peers a stand-in Java object: the bound class of the same Java name.
		static Type FromJava(object target)
		{
			var name = target.GetType().GetCustomAttribute<JavaClassAttribute>()?.Name;
			return AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(JNIEnv).Assembly).SelectMany(a => a.GetTypes())
				.FirstOrDefault(t => t.GetCustomAttribute<RegisterAttribute>(false)?.Name == name && !t.IsInterface) ?? target.GetType();
		}

		public static IntPtr ToHandle(object value)
		{
			if (value == null)
				return IntPtr.Zero;
			if (value is IJavaObject jo && jo.Handle != IntPtr.Zero)
				return jo.Handle;
			return Register(value);
		}

		static Type JavaClass(string name)
		{
			if (javaClasses == null)
				javaClasses = typeof(JNIEnv).Assembly.GetTypes()
					.Select(t => (t, a: t.GetCustomAttribute<JavaClassAttribute>()))
					.Where(x => x.a != null).ToDictionary(x => x.a.Name, x => x.t);
			// An unknown class name throws TypeLoadException, whereas JNI raises a Java exception.
			return javaClasses.TryGetValue(name, out var type) ? type : throw new TypeLoadException("java class not found: " + name);
		}

		/// <summary>
		/// Every call registers a new class entry, so the same class gets a different handle each
		/// time.
		/// </summary>
		public static IntPtr FindClass(string name) => Register(new ClassRef { Name = name, Type = JavaClass(name) });

		public static IntPtr FindClass(string name, ref IntPtr cache)
		{
			if (cache == IntPtr.Zero)
				cache = FindClass(name);
			return cache;
		}

		static IntPtr AddMember(string name, string sig, bool isStatic)
		{
			lock (members) { members.Add(new Member { Name = name, Signature = sig, Static = isStatic }); return (IntPtr)members.Count; }
		}

		/// <summary>
		/// No lookup happens here, unlike JNI, which fails at once for a missing method; a wrong
		/// name only fails later when the member is invoked.
		/// </summary>
		public static IntPtr GetMethodID(IntPtr cls, string name, string sig) => AddMember(name, sig, false);
		public static IntPtr GetStaticMethodID(IntPtr cls, string name, string sig) => AddMember(name, sig, true);
		public static IntPtr GetStaticFieldID(IntPtr cls, string name, string sig) => AddMember(name, sig, true);
		/// <summary>
		/// Does nothing: registered objects stay in the table for the life of the process.
		/// </summary>
		public static void DeleteLocalRef(IntPtr handle) { }
		public static IntPtr NewString(string value) => value == null ? IntPtr.Zero : Register(value);
		public static string GetString(IntPtr handle, JniHandleOwnership transfer) => Resolve(handle)?.ToString();

		static List<char> ParamTypes(string sig)
		{
			var list = new List<char>();
			for (int i = 1; sig[i] != ')'; i++)
			{
				var c = sig[i];
				while (sig[i] == '[') { c = 'L'; i++; }
				if (sig[i] == 'L') { c = 'L'; i = sig.IndexOf(';', i); }
				list.Add(c);
			}
			return list;
		}

		static unsafe object[] Args(string sig, JValue* args)
		{
			var types = ParamTypes(sig);
			var result = new object[types.Count];
			for (int i = 0; i < types.Count; i++)
				result[i] = types[i] switch
				{
					'Z' => args[i].z, 'I' or 'S' or 'B' or 'C' => args[i].i, 'J' => args[i].j,
					'F' => args[i].f, 'D' => args[i].d, _ => Resolve(args[i].l)
				};
			return result;
		}

		static unsafe object Invoke(object target, Type type, IntPtr id, JValue* args)
		{
			Member m;
			lock (members) m = members[(int)id - 1];
			var values = Args(m.Signature, args);
			if (m.Name == "<init>")
				return Activator.CreateInstance(type, values);
			var flags = BindingFlags.Public | BindingFlags.NonPublic | (m.Static ? BindingFlags.Static : BindingFlags.Instance);
			// The signature is used only to count arguments, so of two overloads with the same
			// parameter count, the first one reflection lists is called.
			var method = type.GetMethods(flags).First(x => x.Name == m.Name && x.GetParameters().Length == values.Length);
			try { return method.Invoke(target, values); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}

		static unsafe object Call(IntPtr self, IntPtr id, JValue* args)
		{
			var target = Resolve(self);
			return Invoke(target, target.GetType(), id, args);
		}

		static unsafe object CallStatic(IntPtr cls, IntPtr id, JValue* args) => Invoke(null, ((ClassRef)Resolve(cls)).Type, id, args);

		public static unsafe IntPtr StartCreateInstance(IntPtr cls, IntPtr ctor, JValue* args) => Register(CallStatic(cls, ctor, args));
		public static unsafe IntPtr StartCreateInstance(IntPtr cls, IntPtr ctor, params JValue[] args) { fixed (JValue* p = args) return StartCreateInstance(cls, ctor, p); }

		public static unsafe IntPtr StartCreateInstance(Type type, string sig, params JValue[] args)
		{
			var t = type;
			while (t.GetCustomAttribute<RegisterAttribute>(false) == null)
				t = t.BaseType;
			var cls = FindClass(t.GetCustomAttribute<RegisterAttribute>(false).Name);
			fixed (JValue* p = args) return StartCreateInstance(cls, GetMethodID(cls, "<init>", sig), p);
		}

		/// <summary>
		/// Empty because StartCreateInstance has already run the constructor; in Mono.Android the
		/// start call only allocates the object and this call runs the constructor.
		/// </summary>
		public static unsafe void FinishCreateInstance(IntPtr instance, string sig, params JValue[] args) { }
		public static unsafe void FinishCreateInstance(IntPtr instance, IntPtr cls, IntPtr ctor, JValue* args) { }
		public static unsafe void FinishCreateInstance(IntPtr instance, IntPtr cls, IntPtr ctor, params JValue[] args) { }

		public static unsafe void CallVoidMethod(IntPtr self, IntPtr id, JValue* args = null) => Call(self, id, args);
		public static unsafe int CallIntMethod(IntPtr self, IntPtr id, JValue* args = null) => (int)Call(self, id, args);
		public static unsafe bool CallBooleanMethod(IntPtr self, IntPtr id, JValue* args = null) => (bool)Call(self, id, args);
		public static unsafe IntPtr CallObjectMethod(IntPtr self, IntPtr id, JValue* args = null) => ToHandle(Call(self, id, args));
		/// <summary>
		/// Unlike JNI's nonvirtual calls, which run the implementation in the given class, these
		/// ignore cls and look the method up on the target's own type.
		/// </summary>
		public static unsafe void CallNonvirtualVoidMethod(IntPtr self, IntPtr cls, IntPtr id, JValue* args = null) => Call(self, id, args);
		public static unsafe int CallNonvirtualIntMethod(IntPtr self, IntPtr cls, IntPtr id, JValue* args = null) => (int)Call(self, id, args);
		public static unsafe bool CallNonvirtualBooleanMethod(IntPtr self, IntPtr cls, IntPtr id, JValue* args = null) => (bool)Call(self, id, args);
		public static unsafe IntPtr CallNonvirtualObjectMethod(IntPtr self, IntPtr cls, IntPtr id, JValue* args = null) => ToHandle(Call(self, id, args));
		public static unsafe int CallStaticIntMethod(IntPtr cls, IntPtr id, JValue* args = null) => (int)CallStatic(cls, id, args);
		public static unsafe IntPtr CallStaticObjectMethod(IntPtr cls, IntPtr id, JValue* args = null) => ToHandle(CallStatic(cls, id, args));

		public static IntPtr GetStaticObjectField(IntPtr cls, IntPtr id)
		{
			Member m;
			lock (members) m = members[(int)id - 1];
			var type = ((ClassRef)Resolve(cls)).Type;
			var value = (object)type.GetField(m.Name)?.GetValue(null) ?? type.GetProperty(m.Name)?.GetValue(null);
			return ToHandle(value);
		}

		// Java calls a method of a managed object by its registered Java name (as ACW callbacks do).
		public static object CallJava(object target, string name, params object[] args)
		{
			foreach (var itf in target.GetType().GetInterfaces())
				foreach (var m in itf.GetMethods())
					if (m.GetCustomAttribute<RegisterAttribute>()?.Name == name && m.GetParameters().Length == args.Length)
						return m.Invoke(target, args);
			var method = target.GetType().GetMethods().FirstOrDefault(m => m.GetCustomAttribute<RegisterAttribute>()?.Name == name);
			return method?.Invoke(target, args);
		}
	}

	// A java.util.List on the Java side: it holds the Java objects behind the managed peers.
	public class JavaList : Java.Lang.Object
	{
		public List<object> Items { get; } = new List<object>();
	}

	public class JavaList<T> : JavaList
	{
		public static IntPtr ToLocalJniHandle(IList<T> list)
		{
			if (list == null)
				return IntPtr.Zero;
			var java = new JavaList();
			foreach (var item in list)
				java.Items.Add(item is IJavaObject jo ? JNIEnv.Resolve(jo.Handle) : item);
			return java.Handle;
		}

		public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
			=> (JNIEnv.Resolve(handle) as JavaList)?.Items.Select(item => item is T t ? t : (T)(object)JNIEnv.GetObject<object>(JNIEnv.ToHandle(item))).ToList();
	}
}

namespace Android.OS
{
	public enum BuildVersionCodes { P = 28 }

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>
			/// Always API level 28, whereas Android reports the device's own level.
			/// </summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
		}
	}

	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Bundle() { }
		internal IDictionary<string, object> Values => values;
		public bool ContainsKey(string key) => values.ContainsKey(key);
		public void PutString(string key, string value) => values[key] = value;
		public void PutParcelable(string key, IParcelable value) => values[key] = value;
		public string GetString(string key) => values.TryGetValue(key, out var v) ? v as string : null;
		public int GetInt(string key, int def = 0) => values.TryGetValue(key, out var v) && v is int i ? i : def;
		public bool GetBoolean(string key, bool def = false) => values.TryGetValue(key, out var v) && v is bool b ? b : def;
	}

	public interface IParcelable : IJavaObject
	{
		int DescribeContents();
		void WriteToParcel(Parcel dest, ParcelableWriteFlags flags);
	}

	public interface IParcelableCreator : IJavaObject { }

	[Flags]
	public enum ParcelableWriteFlags { None = 0, ReturnValue = 1 }

	public class Parcel : Java.Lang.Object { }

	public class Handler : Java.Lang.Object
	{
		/// <summary>
		/// Unlike Android's Handler(), which needs a Looper on the calling thread and throws
		/// without one, this constructor makes no check.
		/// </summary>
		public Handler() { }
		public bool Post(Action action) { StandIn.Loop.Post(action); return true; }
		public bool PostDelayed(Action action, long delayMillis) { StandIn.Loop.Post(action, delayMillis); return true; }
	}

}
