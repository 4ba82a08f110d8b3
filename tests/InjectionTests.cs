/*
 * Drives each injection class end to end: a lambda or metadata token names the target method, and
 * Inject or InjectDelegate binds code to it and writes a ':'-separated line to the placeholder's
 * Mappings. Profiler.CallInjected then finds the bound delegate by that line's key and invokes it
 * with an object array. The array holds the method's arguments, then the instance (null for a
 * static method), then the prologue's skip flag or a function epilogue's original return value.
 * Out slots come back written into the array, which is how the tests read the skip flag.
 */
using System;
using System.Linq;
using NUnit.Framework;

namespace Telerik.CodeWeaver.Hook.Tests
{
	/// <summary>
	/// Bindings are static and shared by the whole run, so each test injects into methods of its
	/// own.
	/// </summary>
	public class InjectionTests
	{
		/// <summary>
		/// Empty targets: only their module and metadata tokens matter, because CallInjected calls
		/// the bound delegate and never these bodies.
		/// </summary>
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
		public void ActionPrologueMapsTheMethodAndItsDelegateSetsTheSkipFlag()
		{
			int seen = 0;
			// The lambda only names Deposit. Inject wraps the caller's bool-returning action into
			// a delegate of a generated type, whose name field 5 checks.
			new ActionWeaverInjection<Account, int>((Account a, int amount) => a.Deposit(amount), InjectionType.Prologue)
				.Inject(amount => { seen = amount; return amount > 10; });

			var method = typeof(Account).GetMethod("Deposit");
			// Fields 0 to 3 are the module version id in braced upper-case form, the decimal
			// metadata token, the domain id and the injection type number, which are the four
			// fields Profiler.BindingKey joins.
			var fields = Profiler.MappingLines(method).Single().Split(':');
			Assert.AreEqual(method.Module.ModuleVersionId.ToString("B").ToUpper(), fields[0]);
			Assert.AreEqual(method.MetadataToken.ToString(), fields[1]);
			Assert.AreEqual(AppDomain.CurrentDomain.Id.ToString(), fields[2]);
			Assert.AreEqual(((int)InjectionType.Prologue).ToString(), fields[3]);
			StringAssert.StartsWith("Telerik.CodeWeaver.Hook.Delegate_", fields[5]);
			// Fields 6 to 8 are pinned as written for a non-generic method; the generic-method
			// test shows field 6 taking another value.
			Assert.AreEqual("0", fields[6]);
			StringAssert.Contains("mscorlib^System.Int32^1^0", fields[7]);
			Assert.AreEqual("0", fields[8]);

			// Argument 50, instance, and a skip flag starting false. The action records 50 and
			// returns true because 50 > 10, and the flag slot comes back true.
			var args = new object[] { 50, new Account(), false };
			Profiler.CallInjected(method, args);
			Assert.AreEqual(50, seen);
			Assert.IsTrue((bool)args[2]);
		}

		[Test]
		public void ActionEpilogueOfAStaticMethodRunsTheCallersAction()
		{
			string seen = null;
			// Static target: the lambda takes only the argument, and the array's instance slot is
			// null.
			new ActionWeaverInjection<Account, string>((string entry) => Account.Audit(entry), InjectionType.Epilogue)
				.Inject(entry => { seen = entry; return true; });

			var method = typeof(Account).GetMethod("Audit");
			Assert.AreEqual(((int)InjectionType.Epilogue).ToString(), Profiler.MappingLines(method).Single().Split(':')[3]);
			Profiler.CallInjected(method, new object[] { "opened", null });
			Assert.AreEqual("opened", seen);
		}

		public class Shop
		{
			public void Restock(int count)
			{
			}

			public int Count()
			{
				return 0;
			}

			public int Price(int count)
			{
				return count;
			}

			public int Discount(int count)
			{
				return count;
			}

			public void Close(int hour)
			{
			}
		}

		[Test]
		public void CallersOwnDelegatesAreBoundAsTheyAre()
		{
			// Delegates already in the Inject* shapes go to InjectDelegate and are expected to run
			// exactly as given.
			new ActionWeaverInjection<Shop, int>((Shop s, int count) => s.Restock(count), InjectionType.Prologue)
				.InjectDelegate(new InjectPrologueAction<Shop, int>((int count, Shop s, out bool skip) => skip = count == 0));
			new FuncWeaverInjection<Shop, int>((Shop s) => s.Count(), InjectionType.Prologue)
				.InjectDelegate(new InjectPrologueFunc<Shop, int>((Shop s, out bool skip) => { skip = true; return 42; }));
			new FuncEpilogueWeaverInjection<Shop, int, int>((Shop s, int count) => s.Price(count), InjectionType.Epilogue)
				.InjectDelegate(new InjectEpilogueFunc<Shop, int, int>((count, s, price) => price * count));

			var restock = new object[] { 0, new Shop(), false };
			Profiler.CallInjected(typeof(Shop).GetMethod("Restock"), restock);
			Assert.IsTrue((bool)restock[2]);
			var counted = new object[] { new Shop(), false };
			Assert.AreEqual(42, Profiler.CallInjected(typeof(Shop).GetMethod("Count"), counted));
			Assert.IsTrue((bool)counted[1]);
			// Argument 3, instance, original result 10: the epilogue returns 10 * 3 = 30 in place
			// of the original.
			Assert.AreEqual(30, Profiler.CallInjected(typeof(Shop).GetMethod("Price"), new object[] { 3, new Shop(), 10 }));
		}

		[Test]
		public void ASecondDirectInjectionReplacesTheMethodsLineInPlace()
		{
			int first = 0, second = 0;
			var method = typeof(Shop).GetMethod("Close");
			// One DirectInjector targets the MethodInfo itself. A second injection into Close must
			// rewrite that method's Mappings line, not add another, and the line then names the
			// caller's InjectEpilogueAction`2 type.
			var injector = new DirectInjector(InjectionType.Epilogue);
			injector.InjectDelegate(method, new InjectEpilogueAction<Shop, int>((hour, s) => first = hour));
			var lines = Profiler.Placeholder.Mappings.Split('|').Length;

			injector.InjectDelegate(method, new InjectEpilogueAction<Shop, int>((hour, s) => second = hour));
			Assert.AreEqual(lines, Profiler.Placeholder.Mappings.Split('|').Length);
			StringAssert.Contains("Telerik.CodeWeaver.Hook.InjectEpilogueAction`2", Profiler.MappingLines(method).Single());
			Profiler.CallInjected(method, new object[] { 18, new Shop() });
			// first stays 0 because the first delegate is no longer bound to Close.
			Assert.AreEqual(0, first);
			Assert.AreEqual(18, second);
		}

		[Test]
		public void FunctionEpilogueTurnsTheOriginalReturnValueIntoTheCallers()
		{
			new FuncEpilogueWeaverInjection<Shop, int, int>((Shop s, int count) => s.Discount(count), InjectionType.Epilogue)
				.Inject((count, price) => price - count);

			// Count 3 and original result 10 give 10 - 3 = 7.
			Assert.AreEqual(7, Profiler.CallInjected(typeof(Shop).GetMethod("Discount"), new object[] { 3, new Shop(), 10 }));
		}

		public class Item
		{
			public string Name { get { return null; } }

			public int Stock { get { return 0; } }

			public int Reserved { get { return 0; } }

			public int Limit { set { } }

			public int Floor { set { } }
		}

		[Test]
		public void GettersReturnTheInjectedValueAndFlowControlDecidesTheSkipFlag()
		{
			new GetterWeaverInjection<Item, string>((Item i) => i.Name, InjectionType.Prologue)
				.InjectDelegate((Item i, out bool skip) => { skip = true; return "injected"; });
			// The flow-control getters take a plain value-producing lambda, and FlowControl alone
			// decides the flag: ExecuteAndStop writes true and ExecuteAndContinue writes false.
			// That is why reserved starts true and must come back false.
			new GetterFlowCtrlWeaverInjection<Item, int>((Item i) => i.Stock, InjectionType.Prologue, FlowControl.ExecuteAndStop)
				.Inject(() => 5);
			new GetterFlowCtrlWeaverInjection<Item, int>((Item i) => i.Reserved, InjectionType.Prologue, FlowControl.ExecuteAndContinue)
				.Inject(() => 6);

			var name = new object[] { new Item(), false };
			Assert.AreEqual("injected", Profiler.CallInjected(typeof(Item).GetProperty("Name").GetGetMethod(), name));
			Assert.IsTrue((bool)name[1]);
			var stock = new object[] { new Item(), false };
			Assert.AreEqual(5, Profiler.CallInjected(typeof(Item).GetProperty("Stock").GetGetMethod(), stock));
			Assert.IsTrue((bool)stock[1]);
			var reserved = new object[] { new Item(), true };
			Assert.AreEqual(6, Profiler.CallInjected(typeof(Item).GetProperty("Reserved").GetGetMethod(), reserved));
			Assert.IsFalse((bool)reserved[1]);
		}

		[Test]
		public void SettersInjectedByTokenPassTheValueOn()
		{
			int limit = 0, floor = 0;
			var limitSetter = typeof(Item).GetProperty("Limit").GetSetMethod();
			var floorSetter = typeof(Item).GetProperty("Floor").GetSetMethod();
			// Setters are named by metadata token instead of a lambda, and both setter injections
			// reject token 0 with ArgumentException.
			new SetterWeaverInjection<Item, int>(limitSetter.MetadataToken, InjectionType.Prologue)
				.Inject(value => { limit = value; return true; });
			new SetterFlowCtrlWeaverInjection<Item, int>(floorSetter.MetadataToken, InjectionType.Prologue, FlowControl.ExecuteAndStop)
				.Inject(value => floor = value);

			var args = new object[] { 8, new Item(), false };
			Profiler.CallInjected(limitSetter, args);
			Assert.AreEqual(8, limit);
			Assert.IsTrue((bool)args[2]);
			args = new object[] { 2, new Item(), false };
			Profiler.CallInjected(floorSetter, args);
			Assert.AreEqual(2, floor);
			Assert.IsTrue((bool)args[2]);
			Assert.Throws<ArgumentException>(() => new SetterWeaverInjection<Item, int>(0, InjectionType.Prologue));
			Assert.Throws<ArgumentException>(() => new SetterFlowCtrlWeaverInjection<Item, int>(0, InjectionType.Prologue, FlowControl.ExecuteAndStop));
		}

		public class Shelf
		{
			public static void Put<TItem>(TItem item)
			{
			}
		}

		[Test]
		public void InjectionIntoAGenericMethodIsFoundByItsTypeArguments()
		{
			object seen = null, other = null;
			// Put<int> and Put<long> share one Mappings line, with field 6 reading "@^0" instead
			// of "0". The bound delegate is then chosen by the type arguments given to
			// CallInjected, and short, which has no binding, finds nothing.
			new ActionWeaverInjection<Shelf, int>((int item) => Shelf.Put(item), InjectionType.Prologue)
				.Inject(item => { seen = item; return true; });
			new ActionWeaverInjection<Shelf, long>((long item) => Shelf.Put(item), InjectionType.Prologue)
				.Inject(item => { other = item; return false; });

			var method = typeof(Shelf).GetMethod("Put");
			Assert.AreEqual("@^0", Profiler.MappingLines(method).Single().Split(':')[6]);
			var args = new object[] { 5, null, false };
			Profiler.CallInjected(method, args, typeof(int));
			Assert.AreEqual(5, seen);
			Assert.IsNull(other);
			Assert.IsTrue((bool)args[2]);
			Profiler.CallInjected(method, new object[] { 7L, null, true }, typeof(long));
			Assert.AreEqual(7L, other);
			Assert.IsNull(Bindings.TryGetDelegate(Profiler.BindingKey(method), new[] { typeof(short) }));
		}

		public class Faulty
		{
			public void Open(int hour)
			{
			}

			public void Close(int hour)
			{
			}

			public static void Take<TItem>(TItem item)
			{
			}
		}

		[Test]
		public void InjectionsRejectWhatTheyCannotBind()
		{
			// Rejections in turn: a null delegate, a non-delegate object, a non-generic delegate
			// for a generic method, a Safe epilogue where a plain one is bound, and a missing
			// placeholder.
			var open = new ActionWeaverInjection<Faulty, int>((Faulty f, int hour) => f.Open(hour), InjectionType.Prologue);
			Assert.Throws<ArgumentNullException>(() => open.InjectDelegate<InjectPrologueAction<Faulty, int>>(null));
			Assert.Throws<ArgumentException>(() => open.InjectDelegate("not a delegate"));

			var take = new ActionWeaverInjection<Faulty, int>((int item) => Faulty.Take(item), InjectionType.Prologue);
			var error = Assert.Throws<WeaverException>(() => take.InjectDelegate(new Action(() => { })));
			Assert.AreEqual("only generic delegates are supported for generic methods", error.Message);

			new ActionWeaverInjection<Faulty, int>((Faulty f, int hour) => f.Close(hour), InjectionType.Epilogue)
				.InjectDelegate(new InjectEpilogueAction<Faulty, int>((hour, f) => { }));
			// Close already has a plain epilogue from the line above, so Epilogue | Safe on the
			// same method is refused as a conflict.
			var safe = new ActionWeaverInjection<Faulty, int>((Faulty f, int hour) => f.Close(hour), InjectionType.Epilogue | InjectionType.Safe);
			error = Assert.Throws<WeaverException>(() => safe.InjectDelegate(new InjectEpilogueAction<Faulty, int>((hour, f) => { })));
			Assert.AreEqual("conflicting binding", error.Message);

			// Clearing the domain data makes GetProfilerPlaceholder return null. The finally block
			// puts the shared placeholder back, or later injections in the run would meet the same
			// error.
			AppDomain.CurrentDomain.SetData(Weaver.ProfilerPlaceholderKey, null);
			try
			{
				error = Assert.Throws<WeaverException>(() => open.InjectDelegate(new InjectPrologueAction<Faulty, int>((int hour, Faulty f, out bool skip) => skip = false)));
				Assert.AreEqual("cannot initialize IPlaceholder interface", error.Message);
			}
			finally
			{
				AppDomain.CurrentDomain.SetData(Weaver.ProfilerPlaceholderKey, Profiler.Placeholder);
			}
		}
	}
}
