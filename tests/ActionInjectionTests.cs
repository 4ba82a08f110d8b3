using System.Linq;
using NUnit.Framework;

namespace Telerik.CodeWeaver.Hook.Tests
{
	public class ActionInjectionTests
	{
		public class Account
		{
			public void Deposit(int amount)
			{
			}

			public static void Audit(string entry)
			{
			}
		}

		[Test]
		public void PrologueMapsTheMethodAndItsDelegateSetsTheSkipFlag()
		{
			int seen = 0;
			new ActionWeaverInjection<Account, int>((Account a, int amount) => a.Deposit(amount), InjectionType.Prologue)
				.Inject(amount => { seen = amount; return amount > 10; });

			var method = typeof(Account).GetMethod("Deposit");
			var fields = Profiler.MappingLines(method).Single().Split(':');
			Assert.AreEqual(method.Module.ModuleVersionId.ToString("B").ToUpper(), fields[0]);
			Assert.AreEqual(method.MetadataToken.ToString(), fields[1]);
			Assert.AreEqual(((int)InjectionType.Prologue).ToString(), fields[3]);
			StringAssert.StartsWith("Telerik.CodeWeaver.Hook.Delegate_", fields[5]);
			Assert.AreEqual("0", fields[6]);
			Assert.AreEqual("0", fields[8]);

			var args = new object[] { 50, new Account(), false };
			Profiler.CallInjected(method, args);
			Assert.AreEqual(50, seen);
			Assert.IsTrue((bool)args[2]);
		}
	}
}
