/*
 * Checks that binders replace whole methods: after StartReplace, Bindings.IsMocked reports the
 * target and the placeholder's Interceptors holds a ':'-separated line naming an interceptor type.
 * The Execute helper loads that type and calls its static Execute by reflection, passing the
 * instance first for instance methods.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using Telerik.CodeWeaver.Hook.Interceptors;

namespace Telerik.CodeWeaver.Hook.Tests
{
	public class InterceptorTests
	{
		public class Meter
		{
			public int Scale(int x)
			{
				return x;
			}

			public static int Sum(int a, int b, int c, int d, int e, int f)
			{
				return a + b + c + d + e + f;
			}

			public static int Level
			{
				get { return 1; }
			}
		}

		/// <summary>
		/// Finds the method's Interceptors line, loads the interceptor type that it names, and
		/// calls its Execute, as the rewritten caller of the method would.
		/// </summary>
		static object Execute(MethodInfo target, string isStatic, params object[] args)
		{
			// Fields 1 and 2 pick the line by declaring type full name and method name. Field 4 is
			// the domain id, field 8 is "1" for static targets and "0" otherwise, and fields 6 and
			// 5 form the interceptor's assembly-qualified type name.
			var fields = Profiler.Placeholder.Interceptors.Split('|').Select(line => line.Split(':'))
				.Single(f => f[1] == target.DeclaringType.FullName && f[2] == target.Name);
			Assert.AreEqual(AppDomain.CurrentDomain.Id.ToString(), fields[4]);
			Assert.AreEqual(isStatic, fields[8]);
			var interceptor = Type.GetType(fields[6] + ", " + fields[5], true);
			return interceptor.GetMethod("Execute").Invoke(null, args);
		}

		[Test]
		public void FuncBinderReplacesAnInstanceMethod()
		{
			var scale = typeof(Meter).GetMethod("Scale");
			Assert.IsFalse(Bindings.IsMocked(scale));

			new FuncBinder<Meter, int, int>((Meter m, int x) => m.Scale(x), InjectionType.Prologue)
				.StartReplace((m, x) => x * 10);

			Assert.IsTrue(Bindings.IsMocked(scale));
			Assert.AreEqual(30, Execute(scale, "0", new Meter(), 3));
		}

		[Test]
		public void FuncStaticBinderReplacesAStaticMethod()
		{
			new FuncStaticBinder<Meter, int, int, int, int, int, int, int>((a, b, c, d, e, f) => Meter.Sum(a, b, c, d, e, f), InjectionType.Prologue, FlowControl.ExecuteAndStop)
				.StartReplace((a, b, c, d, e, f) => a * b * c * d * e * f);

			var sum = typeof(Meter).GetMethod("Sum");
			Assert.IsTrue(Bindings.IsMocked(sum));
			// The replacement multiplies, giving 1*2*3*4*5*6 = 720, where the real Sum would give
			// 21.
			Assert.AreEqual(720, Execute(sum, "1", 1, 2, 3, 4, 5, 6));
		}

		[Test]
		public void GetterStaticBinderReplacesAStaticGetter()
		{
			new GetterStaticBinder<Meter, int>(() => Meter.Level, InjectionType.Prologue).StartReplace(() => 77);

			var level = typeof(Meter).GetProperty("Level").GetGetMethod();
			Assert.IsTrue(Bindings.IsMocked(level));
			Assert.AreEqual(77, Execute(level, "1"));
		}

		[Test]
		public void BuiltInInterceptorsServeTheReplacementOrPassThrough()
		{
			var now = new DateTime(2001, 2, 3, 4, 5, 6);
			new GetterStaticBinder<DateTime, DateTime>(() => DateTime.Now, InjectionType.Prologue).StartReplace(() => now);
			Assert.AreEqual(now, DateTime_Now.Execute());

			// No replacement is arranged for these file interceptors, so each call reaches the
			// real file system.
			var path = Path.GetTempFileName();
			File.WriteAllText(path, "kept");
			Assert.IsTrue(File_Exists.Execute(path));
			Assert.AreEqual("kept", File_ReadAllText33.Execute(path));
			File.Delete(path);
			Assert.IsFalse(File_Exists.Execute(path));
		}
	}
}
