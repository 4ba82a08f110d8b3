/*
 * Lets callers replace or intercept a target method by recording delegates and emitted helper
 * types in static tables and in pipe-separated text that is kept in a placeholder object obtained
 * from Weaver. The constructor initializes each AppDomain once: it drops stored mappings whose
 * domain is no longer live, emits and runs a small mapping method, and hooks an assembly resolver
 * for the emitted assemblies. To inject a delegate, the code resolves the target MethodInfo from
 * the expr lambda or a metadata token, emits a prologue- or epilogue-shaped delegate type, wraps
 * the caller's delegate in it, stores it in Bindings.bindings and writes a mapping entry. To
 * intercept, it emits a static class whose Execute method chooses between injectedAction and
 * wrapper by calling Bindings.IsMocked, and appends an interceptor entry. The static dictionaries,
 * the Bindings tables and the placeholder strings are shared by every instance in the domain.
 */
namespace Telerik.CodeWeaver.Hook {
  using System;
  using System.Linq;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq.Expressions;
  using System.Reflection;
  using System.Reflection.Emit;
  using System.Runtime.InteropServices;
  using System.Text;
  using Telerik.CodeWeaver.Hook.Mscoree;
  using System.IO;

  /// <summary>
  /// Abstract base for injections; a subclass passes its InjectionType flags to the constructor and
  /// sets expr before any path that resolves the target with a zero methodDef.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class WeaverInjectionBase {
    /// <summary>
    /// Simple-name prefixes of the assemblies that BuildDynamicDelegate and
    /// BuildDynamicInterceptorClass emit; CurrentDomain_AssemblyResolve answers only for names that
    /// start with one of them.
    /// </summary>
    private const string DynamicAssemblyNamePrefix = "Telerik.CodeWeaver.Hook.Delegate_";
    private const string DynamicInterceptorAssemblyNamePrefix = "Telerik.CodeWeaver.Hook.Interceptor_";
    /// <summary>
    /// Covers every method kind, so lookups by metadata token also find private and static methods.
    /// </summary>
    private const BindingFlags BindingFlagsAllMethods = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public;
    /// <summary>
    /// AppDomain data key that marks a domain as initialized; only whether the stored value is
    /// non-null is ever checked.
    /// </summary>
    private const string EnumerateAppDomainsKey = "C91F4F95-319D-4D61-8ED7-06A6E90A832E";

    /// <summary>
    /// Maps the simple name of each emitted assembly to its builder so the resolver can return it;
    /// entries are added after CreateType and are never removed.
    /// </summary>
    private static Dictionary<string, Assembly> dynamicAssemblies = new Dictionary<string, Assembly>();
    /// <summary>
    /// Keyed on the target method together with the injection type, so one method gets separate
    /// delegate types for prologue and epilogue.
    /// </summary>
    private static Dictionary<DelegateKey, Type> dynamicDelegateCache = new Dictionary<DelegateKey, Type>();

    /// <summary>
    /// Flag set: the TypeMask bits choose Prologue or Epilogue, and the Safe and Epilogue bits
    /// drive the conflict check in CheckForExistingBinding.
    /// </summary>
    protected InjectionType injectionType;
    protected FlowControl flowControl;

    /// <summary>
    /// Lambda that names the target member; GetMethodInfo reads its body whenever it is called with
    /// a zero methodDef.
    /// </summary>
    protected LambdaExpression expr;

    /// <summary>
    /// The expiry check runs before any domain setup, so an expired build leaves the domain
    /// untouched; InitAppDomain runs on every construction but returns early once the marker is
    /// set.
    /// </summary>
    protected internal WeaverInjectionBase(InjectionType injectionType) {
      if (TrialVersionManager.IsExpired()) {
        throw new JustMockExpiredException("This version of JustMock has expired!");
      }
      var domain = AppDomain.CurrentDomain;
      InitAppDomain(domain);
      this.injectionType = injectionType;
    }

    /// <summary>
    /// Double-checked initialization: an unlocked read of the marker, then a second read under a
    /// lock on the class's Type object, so concurrent constructors initialize a domain once.
    /// </summary>
    void InitAppDomain(AppDomain app) {
      if (app.GetData(EnumerateAppDomainsKey) != null) {
        return;
      }
      lock (typeof(WeaverInjectionBase)) {
        if (app.GetData(EnumerateAppDomainsKey) != null) {
          return;
        }
        // remove all mappings from unloaded appdomains
        var appDomainIds = new List<int>();
        // Without the list of live domains nothing is known to be stale, so nothing is removed.
        var enumerated = GetAppDomainIds(appDomainIds);

        // Each mapping token is colon-separated; its third field is parsed as a domain id and the
        // token is kept only when that id is among the live domains, e.g. "x:y:3:..." survives
        // only if domain 3 is listed.
        var placeholder = GetPlaceholder();
        var mappings = placeholder.Mappings;
        if (enumerated && !string.IsNullOrEmpty(mappings)) {
          var sb = new StringBuilder();
          var tokens = mappings.Split('|');
          tokens.Where(b => appDomainIds.Contains(int.Parse(b.Split(':')[2])))
            .All(b2 => {
              if (sb.Length > 0) {
                sb.Append("|");
              }
              sb.Append(b2);
              return true;
            });
          placeholder.Mappings = sb.ToString();
        }

        // Runs before the resolver and marker are set, so an exception here leaves the domain
        // uninitialized.
        EmitAndCallMappingMethod();

        // The resolver is attached with the marker, so the domain holds it once. Both are set only
        // after cleanup and the mapping call succeed. If either throws, the next constructor in
        // this domain tries again.
        app.AssemblyResolve += CurrentDomain_AssemblyResolve;
        app.SetData(EnumerateAppDomainsKey, new object());
      }
    }
    
    /// <summary>
    /// Enumerates the process's domains through the COM runtime host and returns true only if the
    /// enumeration reached its end; any exception is caught and yields false, possibly with a
    /// partial list.
    /// </summary>
    bool GetAppDomainIds(List<int> appDomainIds) {
      bool res = false;
      CorRuntimeHostClass hostClass = null;
      IntPtr enumHandle = IntPtr.Zero;
      try {
        hostClass = new CorRuntimeHostClass();
        hostClass.EnumDomains(out enumHandle);
        object domain = null;
        while (true) {
          // NextDomain hands back null once no domain is left, which ends the loop.
          hostClass.NextDomain(enumHandle, out domain);
          if (domain == null) {
            break;
          }
          var appDomain = domain as AppDomain;
          appDomainIds.Add(appDomain.Id);
        }
        res = true;
      } catch (Exception) {
      } finally {
        // The enumeration handle is closed and the COM object released whether or not enumeration
        // succeeded.
        if (hostClass != null) {
          hostClass.CloseEnum(enumHandle);
          Marshal.ReleaseComObject(hostClass);
        }
      }
      return res;
    }

    /// <summary>
    /// Emits a strong-named one-method assembly whose static Map loads the current domain id as a
    /// constant and pops it, then invokes Map once; the body has no effect of its own beyond being
    /// compiled and run in this domain.
    /// </summary>
    void EmitAndCallMappingMethod() {
      // A GUID without dashes gives 32 hex characters, so each call defines an assembly and type
      // with a fresh name.
      string uuid = Guid.NewGuid().ToString().Replace("-", string.Empty);
      string assemblyName = "Telerik.Map_" + uuid;

      var assemblyNameDef = new AssemblyName(assemblyName) {
        KeyPair = GetStrongNameKeyPair(),
        Version = new Version(1, 0, 0, 0),
      };

      var assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyNameDef, AssemblyBuilderAccess.Run);
      var moduleBuilder = assemblyBuilder.DefineDynamicModule(assemblyName);
      var typeBuilder = moduleBuilder.DefineType("Telerik.CodeWeaver.Hook.Dynamic.Map_" + uuid, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass);
      var methodBuilder = typeBuilder.DefineMethod("Map", MethodAttributes.Static | MethodAttributes.Public | MethodAttributes.HideBySig, typeof(void), new Type[0]);
      var ilGenerator = methodBuilder.GetILGenerator();
      // Ldc_I4 writes the domain id into the IL as a literal operand.
      ilGenerator.Emit(OpCodes.Ldc_I4, AppDomain.CurrentDomain.Id);
      ilGenerator.Emit(OpCodes.Pop);
      ilGenerator.Emit(OpCodes.Ret);
      methodBuilder.SetImplementationFlags(System.Reflection.MethodImplAttributes.IL);
      var mappingType = typeBuilder.CreateType();
      mappingType.GetMethod("Map").Invoke(null, null);
    }

    static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {
      Assembly asm = null;
      if ((args.Name.StartsWith(DynamicAssemblyNamePrefix)) || (args.Name.StartsWith(DynamicInterceptorAssemblyNamePrefix))) {
        dynamicAssemblies.TryGetValue(args.Name.Split(',')[0], out asm);
        if (asm == null) {
          throw new WeaverException(string.Format("cannot find assembly {0} in {1}", args.Name, (sender as AppDomain).FriendlyName));
        }
      }
      return asm;
    }

    /// <summary>
    /// Requires the lambda body to be a call, optionally wrapped in one Convert; otherwise
    /// GetExpression returns null and reading Method throws.
    /// </summary>
    protected string GetMethodName(LambdaExpression expression) {
      MethodCallExpression bodyOperand = GetExpression<MethodCallExpression>(expression, ExpressionType.Call);
      return bodyOperand.Method.Name;
    }

    /// <summary>
    /// Unwraps a single Convert node, such as the boxing of a value-type result to object; in that
    /// case expressionType is not checked and the operand is returned only if it is a TExpression.
    /// </summary>
    TExpression GetExpression<TExpression>(LambdaExpression lambda, ExpressionType expressionType)
        where TExpression : class {
      if (lambda.Body.NodeType == ExpressionType.Convert) {
        return ((UnaryExpression)lambda.Body).Operand as TExpression;
      }

      if (lambda.Body.NodeType == expressionType) {
        return lambda.Body as TExpression;
      }

      return null;
    }

    /// <summary>
    /// A zero methodDef tells GetMethodInfo to take the target from expr instead of from a token.
    /// </summary>
    protected void InjectDelegateInternal<T, TargetDelegate>(TargetDelegate targetDelegate) {
      InjectDelegateInternal<T, TargetDelegate>(targetDelegate, 0);
    }

    protected void InjectDelegateInternal<T, TargetDelegate>(TargetDelegate targetDelegate, int methodDef) {
      if (targetDelegate == null) {
        throw new ArgumentNullException("targetDelegate");
      }

      Type delType = typeof(TargetDelegate);
      // IsSubclassOf(MulticastDelegate) holds for every delegate type, so only non-delegate type
      // arguments are rejected.
      if (!delType.IsSubclassOf(typeof(MulticastDelegate))) {
        throw new ArgumentException(string.Format("TargetDelegate must delegate type ({0})", delType.FullName));
      }

      // GetMethodInfo also fills methodDef with the resolved token.
      MethodInfo methodInfo = GetMethodInfo<T>(ref methodDef);

      InjectDelegateInternal<T, TargetDelegate>(targetDelegate, methodInfo);
    }

    protected void InjectDelegateInternal<T, TargetDelegate>(TargetDelegate targetDelegate, MethodInfo targetMethod) {
      Type delType = typeof(TargetDelegate);

      // A generic target needs a generic delegate so that its type arguments can be supplied when
      // the dynamic delegate type is closed.
      if (targetMethod.IsGenericMethod && !delType.IsGenericType) {
        throw new WeaverException("only generic delegates are supported for generic methods");
      }

      MulticastDelegate md = targetDelegate as MulticastDelegate;

      Type dynamicDelType = null;

      // The first injection for a method and injection type emits the delegate type; later ones
      // reuse it from the cache.
      var key = new DelegateKey(targetMethod, injectionType);
      if (!dynamicDelegateCache.TryGetValue(key, out dynamicDelType)) {
        dynamicDelType = BuildDynamicDelegate<T>(targetMethod);
        dynamicDelegateCache[key] = dynamicDelType;
      }

      // The emitted type declares class parameters before method parameters, so it is closed in
      // that order, e.g. Foo<int>.Bar<string> gives MakeGenericType(int, string).
      if (dynamicDelType.IsGenericType) {
        var typeArgs = new List<Type>();
        if (targetMethod.DeclaringType.IsGenericType) {
          typeArgs.AddRange(targetMethod.DeclaringType.GetGenericArguments());
        }
        if (targetMethod.IsGenericMethod) {
          typeArgs.AddRange(targetMethod.GetGenericArguments());
        }
        dynamicDelType = dynamicDelType.MakeGenericType(typeArgs.ToArray());
      }

      // Calls the (object, IntPtr) constructor defined in BuildDynamicDelegate with the caller
      // delegate's target and its method's raw entry point, so the new delegate calls the same
      // code under the emitted delegate type.
      var injection = Activator.CreateInstance(dynamicDelType, new Object[]{md.Target, md.Method.MethodHandle.GetFunctionPointer()}) 
        as MulticastDelegate;
      InjectDelegateInternal(targetMethod, injection);
    }

    protected void InjectDelegateInternal(MethodBase targetMethod, MulticastDelegate injection) {
      Type delType = injection.GetType();

      // The key combines the declaring module's version id, the method's metadata token and the
      // current domain id; the conflict check uses its short form before InjectionType is set on
      // it.
      var bindingKey = new BindingKey(targetMethod.DeclaringType.Assembly.ManifestModule.ModuleVersionId, targetMethod.MetadataToken, AppDomain.CurrentDomain.Id);
      if (CheckForExistingBinding(bindingKey.ToShortString(), injectionType)) {
        throw new WeaverException("conflicting binding");
      }

      // Set only after the check, so the stored key below also carries the injection type.
      bindingKey.InjectionType = injectionType;

      var typeArgs = new List<Type>();
      if (targetMethod.DeclaringType.IsGenericType) {
        typeArgs.AddRange(targetMethod.DeclaringType.GetGenericArguments());
      }
      if (targetMethod.IsGenericMethod) {
        typeArgs.AddRange(targetMethod.GetGenericArguments());
      }
      // The signature key is the type arguments, so each instantiation keeps its own binding. An
      // open generic parameter counts as void, so an open method is stored under the all-void key.
      var sig = new SignatureKey(typeArgs.Select(t => t.IsGenericParameter ? typeof(void) : t).ToArray());

      Dictionary<SignatureKey, object> bindingsValue = null;
      Bindings.bindings.TryGetValue(bindingKey.ToString(), out bindingsValue);
      if (bindingsValue == null) {
        bindingsValue = new Dictionary<SignatureKey, object>(new SignatureKeyComparer());
        Bindings.bindings.Add(bindingKey.ToString(), bindingsValue);
      }

      // Injecting again for the same key and instantiation replaces the earlier delegate.
      bindingsValue[sig] = injection;

      // The placeholder mapping is written after the in-memory binding, with the emitted
      // delegate's own type.
      UpdateBindings(targetMethod, injection.Method, bindingKey, delType);
    }

    protected object InjectInterceptorInternal<T, TDelegate>(TDelegate wrapper, TDelegate injectedAction) {
      // A null targetType means the File lookup branch is skipped.
      return InjectInterceptorInternal<T, TDelegate>(wrapper, injectedAction, null);
    }

    protected object InjectInterceptorInternal<T, TDelegate>(TDelegate wrapper, TDelegate injectedAction, Type targetType) {
      int methodDef = 0;
      // methodDef starts at zero, so the target always comes from expr here.
      MethodInfo miExpr = GetMethodInfo<T>(ref methodDef);

      // explicit support for DateTime.Now, HttpContext.Current and File
      if (typeof(T) == typeof(DateTime)) {
        // Besides the emitted class, the special cases also store the action in a fixed
        // interceptor type's static field.
        Telerik.CodeWeaver.Hook.Interceptors.DateTime_Now.injectedAction = injectedAction as FuncEx<DateTime>;
      } else if (typeof(T).FullName == "System.Web.HttpContext") {
        Telerik.CodeWeaver.Hook.Interceptors.HttpContext_Current<T>.injectedAction = injectedAction as FuncEx<T>;
      } else if (targetType == typeof(File)) {
        #region File interceptor lookup
        // Searches this assembly for types named with the File_ prefix and picks the one whose
        // static methodInfo equals the target; First throws if no such type matches.
        var types = (from t in GetType().Assembly.GetTypes()
                     where t.FullName.StartsWith("Telerik.CodeWeaver.Hook.Interceptors.File_")
                     select t);
        var injectedActionType = (from t in types
                                  where (t.GetField("methodInfo", BindingFlags.Public | BindingFlags.Static).GetValue(null) as MethodInfo) == miExpr
                                  select t).First();
        injectedActionType.GetField("injectedAction", BindingFlags.Public | BindingFlags.Static).SetValue(null, injectedAction);
        #endregion
      }



      // A new interceptor class is emitted on every call; nothing caches it.
      Type dynamicInterceptorType = BuildDynamicInterceptorClass<T>(miExpr, typeof(TDelegate));
      
      // The static fields are set by reflection after CreateType and are read by Execute each time
      // it runs.
      dynamicInterceptorType.GetField("methodInfo").SetValue(null, miExpr);
      dynamicInterceptorType.GetField("injectedAction").SetValue(null, injectedAction);
      dynamicInterceptorType.GetField("wrapper").SetValue(null, wrapper);

      // Keyed by MethodInfo, so a later interception of the same method replaces the earlier class
      // here.
      Bindings.interceptors[miExpr] = dynamicInterceptorType;

      // These cases return before any placeholder entry is written; a DateTime member other than
      // the Now getter falls through and is recorded like any other target.
      if (typeof(T) == typeof(DateTime) && miExpr.Equals(typeof(DateTime).GetProperty("Now").GetGetMethod())) {
        return null;
      } else if (typeof(T).FullName == "System.Web.HttpContext") {
        return null;
      } else if (targetType == typeof(File)) {
        return null;
      }

      // Signatures use GetExecuteSignature's format: return type first, then each parameter,
      // comma-separated.
      string exprSig = GetExecuteSignature(miExpr);

      MethodInfo injectedMI = (injectedAction as MulticastDelegate).Method;
      string injectedSig = GetExecuteSignature(injectedMI);

      // update placeholder with interceptor info
      var placeholder = GetPlaceholder();
      // Interceptor entries are appended without searching for an earlier entry for the same
      // method.
      var sb = new StringBuilder(placeholder.Interceptors);

      // Nine colon-separated fields: target assembly, type and method name, target signature,
      // domain id, interceptor assembly and type, injected signature, and 1 for a static target or
      // 0 otherwise.
      string interceptorMapping = string.Format(
        "{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}",
        miExpr.DeclaringType.Assembly.GetName().Name, miExpr.DeclaringType.FullName, miExpr.Name, exprSig,
        AppDomain.CurrentDomain.Id,
        dynamicInterceptorType.Assembly.GetName().Name, dynamicInterceptorType.FullName, injectedSig,
        miExpr.IsStatic ? 1 : 0
      );

      if (sb.Length > 0) {
        sb.Append('|');
      }
      sb.Append(interceptorMapping);

      placeholder.Interceptors = sb.ToString();

      // Every path returns null.
      return null;
    }
    
    /// <summary>
    /// Throws instead of returning null, so callers can use the result directly.
    /// </summary>
    Weaver.IPlaceholder GetPlaceholder() {
      var ip = Weaver.GetProfilerPlaceholder() as Weaver.IPlaceholder;
      if (ip == null) {
        throw new WeaverException("cannot initialize IPlaceholder interface");
      }
      return ip;
    }

    /// <summary>
    /// Writes one six-field mapping: the binding key, the delegate module's version id in braces
    /// and upper case, a caret-joined assembly^type^0^arity descriptor, the target's generic
    /// signature, the invoke signature and a 1/0 extension-method flag.
    /// </summary>
    void UpdateBindings(MethodBase miTarget, MethodInfo miInjection, BindingKey bindingKey, Type delegateType) {
      string targetSignature = GetDelegateSignature(miTarget, delegateType);
      string injectedSignature = GetInvokeSignature(miInjection, delegateType);
      var isExtMethod = IsExtensionMethod(miTarget);

      var injectKey = bindingKey.ToString();

      string bindingMapping = string.Format(
        "{0}:{1}:{2}:{3}:{4}:{5}", injectKey,
        delegateType.Assembly.ManifestModule.ModuleVersionId.ToString("B").ToUpper(), 
        string.Format("{0}^{1}^0^{2}", 
          delegateType.Assembly.GetName().Name, 
          delegateType.IsGenericType ? delegateType.GetGenericTypeDefinition().FullName : delegateType.FullName,
          delegateType.IsGenericType ? delegateType.GetGenericArguments().Length : 0),
        targetSignature,
        injectedSignature,
        isExtMethod ? "1" : "0"
      );

      var placeholder = GetPlaceholder();
      var bindings = placeholder.Mappings;
      bool found = false;
      if (!string.IsNullOrEmpty(bindings)) {
        var tokens = bindings.Split('|');
        for (int i = 0; i < tokens.Length; ++i) {
          // The first entry starting with the key is replaced in place, keeping its position;
          // without a match the new entry is appended below.
          if (tokens[i].StartsWith(injectKey)) {
            tokens[i] = bindingMapping;
            found = true;
            break;
          }
        }
        bindings = string.Join("|", tokens);
      }

      var sb = new StringBuilder(bindings);

      if (!found) {
        if (sb.Length > 0) {
          sb.Append('|');
        }
        sb.Append(bindingMapping);
      }

      placeholder.Mappings = sb.ToString();
    }

    /// <summary>
    /// Only epilogue injections can conflict: Epilogue is checked against an existing Epilogue|Safe
    /// binding and the reverse; every other combination returns false at once.
    /// </summary>
    bool CheckForExistingBinding(string bindingKey, InjectionType injectionType) {
      InjectionType injType;
      switch (injectionType & (InjectionType.Safe | InjectionType.Epilogue)) {
        case InjectionType.Epilogue:
          injType = InjectionType.Epilogue | InjectionType.Safe;
          break;
        case InjectionType.Epilogue | InjectionType.Safe:
          injType = InjectionType.Epilogue;
          break;
        default:
          return false;
      }

      // The probed key is the short key plus ":" and the integer value of the opposite type.
      var key = string.Format("{0}:{1}", bindingKey, (int)injType);

      return Bindings.bindings.Keys.Contains(key);
    }

    /// <summary>
    /// Reads the whole embedded key resource into a byte array and builds the key pair used to
    /// strong-name emitted assemblies.
    /// </summary>
    StrongNameKeyPair GetStrongNameKeyPair() {
      var manifestResourceStream = this.GetType().Assembly.GetManifestResourceStream("Telerik.CodeWeaver.Hook.delegate.snk");
      using (var br = new BinaryReader(manifestResourceStream)) {
        var data = new Byte[br.BaseStream.Length];
        br.Read(data, 0, data.Length);
        return new StrongNameKeyPair(data);
      }
    }

    /// <summary>
    /// Emits a delegate type for the target, generic over the target's class and method type
    /// parameters, with a runtime-implemented constructor and Invoke whose shape depends on the
    /// injection type.
    /// </summary>
    Type BuildDynamicDelegate<T>(MethodInfo methodInfo) {
      string uuid = Guid.NewGuid().ToString().Replace("-", string.Empty);
      string assemblyName = DynamicAssemblyNamePrefix + uuid;

      var assemblyNameDef = new AssemblyName(assemblyName) {
        KeyPair = (methodInfo.DeclaringType.Assembly.GetName().GetPublicKey().Length > 0) ? GetStrongNameKeyPair() : null,
        Version = new Version(1, 0, 0, 0),
      };

      var assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyNameDef, AssemblyBuilderAccess.Run);
      var moduleBuilder = assemblyBuilder.DefineDynamicModule(assemblyName);
      var typeBuilder = moduleBuilder.DefineType("Telerik.CodeWeaver.Hook.Dynamic.InjectDelegate_" + uuid, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass, typeof(MulticastDelegate));

      // The parameter names list class parameters before method parameters, which is the order in
      // which type arguments are later supplied.
      var methodTypes = GetMethodTypesKey(methodInfo);
      if (methodTypes.Length > 0) {
        GenericTypeParameterBuilder[] gens = typeBuilder.DefineGenericParameters(methodTypes.ToArray());
        CopyConstraints(gens, methodInfo);
      }

      var constructorBuilder = typeBuilder.DefineConstructor(MethodAttributes.RTSpecialName | MethodAttributes.HideBySig | MethodAttributes.Public, CallingConventions.Standard, new[]{typeof(object), typeof(IntPtr)});
      // Runtime implementation means the CLR supplies the bodies, as for any delegate type.
      constructorBuilder.SetImplementationFlags(MethodImplAttributes.Runtime);

      Type returnValueType = null;
      Type[] signatureParameters = null;
      switch (injectionType & InjectionType.TypeMask) {
        case InjectionType.Prologue:
          signatureParameters = BuildPrologueInvokeSignature<T>(methodInfo, typeBuilder.GetGenericArguments(), out returnValueType);
          break;
        case InjectionType.Epilogue:
          signatureParameters = BuildEpilogueInvokeSignature<T>(methodInfo, typeBuilder.GetGenericArguments(), out returnValueType);
          break;
        default:
          throw new WeaverException(string.Format("unhandled injection type {0}", injectionType));
      }

      // VtableLayoutMask has the same bit value as NewSlot, so Invoke gets a new virtual slot.
      var invokeMethodBuilder = typeBuilder.DefineMethod("Invoke", MethodAttributes.Virtual | MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask, returnValueType, signatureParameters);
      invokeMethodBuilder.SetImplementationFlags(MethodImplAttributes.Runtime);

      var delType = typeBuilder.CreateType();
      // Registration lets the resolver return this builder when the emitted name is asked for; the
      // GUID in the name keeps the key unique.
      dynamicAssemblies.Add(assemblyNameDef.Name, assemblyBuilder);
      return delType;
    }

    /// <summary>
    /// Copies variance, special constraints and type constraints from the open definitions onto the
    /// builders: class parameters map to builders 0..n-1 and method parameters follow from n.
    /// </summary>
    void CopyConstraints(GenericTypeParameterBuilder[] builders, MethodInfo methodInfo) {
      var methodTypeParams = methodInfo.IsGenericMethod ? methodInfo.GetGenericMethodDefinition().GetGenericArguments().ToList() : new List<Type>();
      var classTypeParams = methodInfo.DeclaringType.IsGenericType ? methodInfo.DeclaringType.GetGenericTypeDefinition().GetGenericArguments().ToList() : new List<Type>();

      Action<GenericTypeParameterBuilder[], int, List<Type>> setConstraintsFor = (typeBuilders, index, args) => {
        args.ForEach(arg => {
          var builder = typeBuilders[index++];
          builder.SetGenericParameterAttributes(arg.GenericParameterAttributes);
          var constraints = arg.GetGenericParameterConstraints();
          var interfaces = constraints.Where(c => c.IsInterface).ToArray();
          // Any serves as an "if not empty", so SetInterfaceConstraints is called once with all
          // interface constraints and not at all when there are none.
          interfaces.Any(b => {
            builder.SetInterfaceConstraints(interfaces);
            return true;
          });
          var classes = constraints.Where(c => c.IsClass);
          classes.All(c => {
            // A constraint that is itself a type parameter maps to its builder: a class parameter
            // uses its position, a method parameter is offset by the class count, e.g. class C<A>
            // with M<B, V> where V : B maps to builders[1 + 1].
            if (c.IsGenericParameter) {
              var types = c.DeclaringType.GetGenericArguments();
              builder.SetBaseTypeConstraint(builders[c.GenericParameterPosition + (types.Contains(c) ? 0 : types.Length)]);
            } else {
              builder.SetBaseTypeConstraint(c);
            }
            return true;
          });
        });
      };

      setConstraintsFor(builders, 0, classTypeParams);
      setConstraintsFor(builders, classTypeParams.Count, methodTypeParams);
    }

    /// <summary>
    /// Epilogue Invoke takes the target's parameters, minus an extension method's first one, then T
    /// or its generic definition, then the original result when it is not void; e.g. int
    /// Bar.Foo(string) gives Invoke(string, Bar, int) returning int.
    /// </summary>
    Type[] BuildEpilogueInvokeSignature<T>(MethodInfo methodInfo, Type[] genArgs, out Type returnValueType) {
      var isExtMethod = IsExtensionMethod(methodInfo);

      var parentType = methodInfo.DeclaringType;
      // Finds the open definition by metadata token so parameter types are written in terms of
      // generic parameters that Convert can map by name.
      var mInfo = parentType.IsGenericType
        ? (from m in parentType.GetGenericTypeDefinition().GetMethods(BindingFlagsAllMethods) where m.MetadataToken == methodInfo.MetadataToken select m).First()
        : methodInfo.IsGenericMethod
          ? (from m in parentType.GetMethods(BindingFlagsAllMethods) where m.MetadataToken == methodInfo.MetadataToken select m).First()
          : methodInfo;
      
      var sig = new List<Type>();
      returnValueType = Convert(mInfo.ReturnType, genArgs);
      var args = mInfo.GetParameters().Skip(isExtMethod ? 1 : 0).Select(p => p.ParameterType).ToList();
      args.ForEach(t => sig.Add(Convert(t, genArgs)));

      var objType = typeof(T);
      sig.Add(objType.IsGenericType ? objType.GetGenericTypeDefinition() : objType);

      if (typeof(void) != returnValueType) {
        sig.Add(returnValueType);
      }

      return sig.ToArray();
    }

    /// <summary>
    /// Prologue Invoke takes the target's parameters, minus an extension method's first one, then T
    /// and a bool by reference; e.g. int Bar.Foo(string) gives Invoke(string, Bar, ref bool)
    /// returning int.
    /// </summary>
    Type[] BuildPrologueInvokeSignature<T>(MethodInfo methodInfo, Type[] genArgs, out Type returnValueType) {
      var isExtMethod = IsExtensionMethod(methodInfo);

      var parentType = methodInfo.DeclaringType;
      var mInfo = parentType.IsGenericType 
        ? (from m in parentType.GetGenericTypeDefinition().GetMethods(BindingFlagsAllMethods) where m.MetadataToken == methodInfo.MetadataToken select m).First()
        : methodInfo.IsGenericMethod
          ? (from m in parentType.GetMethods(BindingFlagsAllMethods) where m.MetadataToken == methodInfo.MetadataToken select m).First()
          : methodInfo;
      
      var sig = new List<Type>();
      returnValueType = Convert(mInfo.ReturnType, genArgs);
      var args = mInfo.GetParameters().Skip(isExtMethod ? 1 : 0).Select(p => p.ParameterType).ToList();
      args.ForEach(t => sig.Add(Convert(t, genArgs)));

      var objType =  typeof(T);
      sig.Add(objType.IsGenericType ? objType.GetGenericTypeDefinition() : objType);
      sig.Add(typeof(bool).MakeByRefType());

      return sig.ToArray();
    }

    bool IsExtensionMethod(MethodBase methodInfo) {
      // Compares attribute types exactly, with inherited attributes excluded.
      return methodInfo.GetCustomAttributes(false).Any(attr => attr.GetType().Equals(typeof(System.Runtime.CompilerServices.ExtensionAttribute)));
    }

    /// <summary>
    /// Lists method type parameter names, then inserts the class ones at the front in order,
    /// renaming clashes; e.g. class C&lt;T&gt; with M&lt;T&gt; gives ["T_", "T"].
    /// </summary>
    string[] GetMethodTypesKey(MethodInfo methodInfo) {
      var genArgs = new List<string>();

      if (methodInfo.IsGenericMethod) {
        // Xamarin hack; getting the actual methodInfo from the class MethodInfo as the methodInfo instance provided here is for a GenericMethodDefinition and returns different results from the actual methodInfo instance
        var type = methodInfo.DeclaringType;
        var mInfo = type.GetMethods(BindingFlagsAllMethods).Where(m => m.MetadataToken == methodInfo.MetadataToken).First();
        genArgs.AddRange(mInfo.GetGenericArguments().Select(t => t.Name));
      }

      if (methodInfo.DeclaringType.IsGenericType) {
        var type = methodInfo.DeclaringType.GetGenericTypeDefinition();
        int index = 0;
        type.GetGenericArguments().ToList().ForEach(t => genArgs.Insert(index++, CheckForConflict(t.Name, genArgs)));
      }

      return genArgs.ToArray();
    }

    /// <summary>
    /// Appends underscores until the name is unused, e.g. "T" with "T" and "T_" taken becomes
    /// "T__".
    /// </summary>
    string CheckForConflict(string s, List<string> list) {
      if (!list.Contains(s)) {
        return s;
      }
      return CheckForConflict(s + "_", list);
    }

    // converts generic parameters to actual types
    Type Convert(Type type, Type[] genArgs) {
      // Rebuilds a type recursively with the builder parameters in place of generic parameters,
      // e.g. List<T>[] converts List<T>, then T, and gives List<G>[] for the matching builder G.
      Type res = null;

      if (type.IsPointer) {
        res = Convert(type.GetElementType(), genArgs).MakePointerType();
      } else if (type.IsByRef) {
        res = Convert(type.GetElementType(), genArgs).MakeByRefType();
      } else if (type.IsArray) {
        // A rank-1 array uses MakeArrayType() to get a vector type; MakeArrayType(1) would give a
        // different, multi-dimensional rank-1 type.
        if (type.GetArrayRank() == 1) {
          res = Convert(type.GetElementType(), genArgs).MakeArrayType();
        } else {
          res = Convert(type.GetElementType(), genArgs).MakeArrayType(type.GetArrayRank());
        }
      } else if (type.IsGenericParameter) {
        // Matching is by parameter name only, and First throws if genArgs holds no such name.
        res = (from x in genArgs where x.Name.Equals(type.Name) select x).First();
      } else if (type.IsGenericType) {
        var genType = type.GetGenericTypeDefinition();
        var lst = new List<Type>();
        type.GetGenericArguments().ToList().ForEach(t => lst.Add(Convert(t, genArgs)));
        res = genType.MakeGenericType(lst.ToArray());
      } else {
        res = type;
      }

      return res;
    }

    /// <summary>
    /// Returns null for a null type; otherwise joins the converter's postfix tokens with single
    /// spaces.
    /// </summary>
    string Infix2Postfix(Type type) {
      if (type == null) {
        return null;
      }

      var pc = new Telerik.CodeWeaver.Hook.Convert.PostfixConverter();
      pc.Infix2Postfix(type);

      var sb = new StringBuilder();

      pc.postfix.ForEach(name => {
        if (sb.Length > 0) {
          sb.Append(' ');
        }
        sb.Append(name);
      });

      return sb.ToString();
    }

    // extract MethodInfo from expression
    MethodInfo GetMethodInfo<T>(ref int methodDef) {
      // With a zero methodDef a property access yields its getter and a call yields its method,
      // writing the token back to methodDef; other member accesses, such as fields, leave the
      // result null.
      MethodInfo mi = null;
      if (methodDef == 0) {
        if (expr.Body is MemberExpression) {
          var me = expr.Body as MemberExpression;
          var pi = me.Member as PropertyInfo;
          if (pi != null) {
            mi = pi.GetGetMethod();
            methodDef = mi.MetadataToken;
          }
        } else if (expr.Body is MethodCallExpression) {
          var mcexp = expr.Body as MethodCallExpression;
          MethodInfo mtarg = null;
          var unexp = mcexp.Object as UnaryExpression;
          // For a body like x => (x as IFoo).Bar(), T's interface map turns the interface method
          // into T's implementing method.
          if (unexp != null && unexp.NodeType.Equals(ExpressionType.TypeAs) && !unexp.Type.IsClass) {
            // This is a dirty hack but should work in most cases.
            var map = typeof(T).GetInterfaceMap(unexp.Type);
            var fromTypeMethods = map.TargetMethods;
            var toTypeMethods = map.InterfaceMethods;
            mtarg = fromTypeMethods[Array.FindIndex(toTypeMethods, p => p.Equals(mcexp.Method))];
          }
          mi = mtarg ?? mcexp.Method;

          // An abstract method outside the core library is swapped for T's method with the same
          // name, return type and parameter types; First throws if T has none.
          if (mi.IsAbstract && mi.DeclaringType.Assembly != typeof(object).Assembly) {
            mi = typeof(T).GetMethods(BindingFlagsAllMethods).First(m => {
              var ma = m.GetParameters();
              var mb = mi.GetParameters();
              return m.Name.Equals(mi.Name) && m.ReturnType.Equals(mi.ReturnType)
                && ma.Length == mb.Length && Enumerable.Range(0, ma.Length).All(i => ma[i].ParameterType.Equals(mb[i].ParameterType));
            });
          }

          methodDef = mi.MetadataToken;
        } else {
          // Any other body shape, such as a constant or a binary expression, is rejected.
          throw new ArgumentNullException("cannot extract method/property call from delegate", "targetDelegate");
        }
      } else {
        var tmpToken = methodDef;
        // A nonzero methodDef is matched only against T's own methods by token; First throws if
        // none matches.
        mi = typeof(T).GetMethods(BindingFlagsAllMethods).Where(m => m.MetadataToken == tmpToken).First();
      }

      return mi;
    }

    /// <summary>
    /// Checks the prologue layout, the source parameters followed by T and a bool by reference, and
    /// throws with the expected signature spelled out, e.g. "(String, Int32, Bar, Boolean&amp;)".
    /// </summary>
    void CheckForSameSignatures<T>(MethodInfo miExpr, MethodInfo miTarget) {
      var targetParams = miTarget.GetParameters().Select(p => p.ParameterType).ToArray();
      var sourceParams = miExpr.GetParameters().Select(p => p.ParameterType).ToArray();

      bool wrongDelegate = false;

      if (sourceParams.Length + 2 != targetParams.Length
        || targetParams[targetParams.Length - 2] != typeof(T) || targetParams[targetParams.Length - 2].IsByRef
        || targetParams[targetParams.Length - 1] != typeof(bool).MakeByRefType()) {
        wrongDelegate = true;
      } else {

        for (int i = 0; i < sourceParams.Length; ++i) {
          if (sourceParams[i] != targetParams[i]) {
            wrongDelegate = true;
            break;
          }
        }
      }
      var sb = new StringBuilder();
      foreach (var pInfo in sourceParams) {
        sb.Append(sb.Length == 0 ? "(" : ", ");
        sb.Append(pInfo.Name);
      }
      sb.Append(string.Format(", {0}, Boolean&)", typeof(T).Name));
      if (wrongDelegate) {
        throw new ArgumentException(
          string.Format("wrong delegate signature. correct signature should be {0}", sb.ToString()),
          "targetDelegate");
      }
    }


    /// <summary>
    /// For a generic delegate, each of its type arguments is written as "!^n" for class ones and
    /// "@^n" for method ones, counted separately, e.g. Foo&lt;A&gt;.Bar&lt;B, C&gt; gives
    /// "!^0,@^0,@^1"; a non-generic delegate gives "0".
    /// </summary>
    string GetDelegateSignature(MethodBase miExpr, Type delType) {
      StringBuilder sb = new StringBuilder();
      if (delType.IsGenericType) {
        int tCount = miExpr.DeclaringType.IsGenericType
          ? miExpr.DeclaringType.GetGenericArguments().Length
          : 0;
        int mCount = delType.GetGenericArguments().Length;
        int typeCounter = 0;
        int methodCounter = 0;
        for (int i = 0; i < mCount; ++i) {
          if (sb.Length > 0) {
            sb.Append(',');
          }
          sb.Append(i < tCount ? "!^" : "@^");
          sb.Append((i < tCount) ? typeCounter++ : methodCounter++);
        }
      } else {
        sb.Append('0');
      }

      return sb.ToString();
    }


    /// <summary>
    /// A generic delegate's open Invoke supplies the types, so they stay in generic-parameter form;
    /// otherwise the parameters of the method passed in are used.
    /// </summary>
    string GetInvokeSignature(MethodInfo miTarget, Type delType) {
      // build injected method signature
      Type[] parms;
      Type retType;

      if (delType.IsGenericType) {
        var delGenTypeDef = delType.GetGenericTypeDefinition();
        MethodInfo injectedMethodInfo = delGenTypeDef.GetMethod("Invoke");
        parms = injectedMethodInfo.GetParameters().Select(p => p.ParameterType).ToArray();
        retType = injectedMethodInfo.ReturnParameter.ParameterType;
      } else {
        parms = miTarget.GetParameters().Select(p => p.ParameterType).ToArray();
        retType = miTarget.ReturnParameter.ParameterType;
      }
      // The postfix form of the return type comes first, and each parameter follows after a comma.
      var sb = new StringBuilder(Infix2Postfix(retType));

      foreach (Type p in parms) {
        if (sb.Length > 0) {
          sb.Append(',');
        }
        sb.Append(Infix2Postfix(p));
      }

      return sb.ToString();
    }

    /// <summary>
    /// Same format as GetInvokeSignature, always taken directly from the given method.
    /// </summary>
    string GetExecuteSignature(MethodInfo miTarget) {
      // build injected method signature
      var parms = miTarget.GetParameters().Select(p => p.ParameterType).ToArray();
      Type retType = miTarget.ReturnParameter.ParameterType;

      var sb = new StringBuilder(Infix2Postfix(retType));

      foreach (Type p in parms) {
        if (sb.Length > 0) {
          sb.Append(',');
        }
        sb.Append(Infix2Postfix(p));
      }

      return sb.ToString();
    }
    
    /// <summary>
    /// Emits a static class with wrapper, injectedAction and methodInfo fields and an Execute
    /// method that calls injectedAction with all its arguments when Bindings.IsMocked(methodInfo)
    /// is true and wrapper otherwise, returning that call's result.
    /// </summary>
    Type BuildDynamicInterceptorClass<T>(MethodInfo methodInfo, Type injectedActionType) {
      string uuid = Guid.NewGuid().ToString().Replace("-", string.Empty);
      string assemblyName = DynamicInterceptorAssemblyNamePrefix + uuid;

      var assemblyNameDef = new AssemblyName(assemblyName) {
        KeyPair = (methodInfo.DeclaringType.Assembly.GetName().GetPublicKey().Length > 0) ? GetStrongNameKeyPair() : null,
        Version = new Version(1, 0, 0, 0),
      };

      var assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyNameDef, AssemblyBuilderAccess.Run);
      var moduleBuilder = assemblyBuilder.DefineDynamicModule(assemblyName + "_Module");
      var typeBuilder = moduleBuilder.DefineType("Telerik.CodeWeaver.Hook.Dynamic.Interceptor_" + uuid, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass | TypeAttributes.Abstract | TypeAttributes.BeforeFieldInit);

      var wrapperFieldBuilder = typeBuilder.DefineField("wrapper", injectedActionType, FieldAttributes.Static | FieldAttributes.Public);
      var injectedActionFieldBuilder = typeBuilder.DefineField("injectedAction", injectedActionType, FieldAttributes.Static | FieldAttributes.Public);
      var methodInfoFieldBuilder = typeBuilder.DefineField("methodInfo", typeof(MethodInfo), FieldAttributes.Static | FieldAttributes.Public);

      var retType = methodInfo.ReturnParameter.ParameterType;
      var parms = methodInfo.GetParameters().Select(p => p.ParameterType).ToList();
      // An instance target gets T as an explicit first parameter so that Execute can pass the
      // receiver on.
      if (!methodInfo.IsStatic) {
        parms.Insert(0, typeof(T));
      }
      var execBuilder = typeBuilder.DefineMethod("Execute", MethodAttributes.Static | MethodAttributes.Public, CallingConventions.Standard, retType, parms.ToArray());

      var ilgen = execBuilder.GetILGenerator();
      // Counts that extra receiver, e.g. an instance int Foo(string) gives Execute(T, string) and
      // narg 2.
      int narg = methodInfo.GetParameters().Length + (methodInfo.IsStatic ? 0 : 1);

      // Bindings.IsMocked(methodInfo) == false
      ilgen.Emit(OpCodes.Ldsfld, methodInfoFieldBuilder);
      ilgen.Emit(OpCodes.Call, typeof(Bindings).GetMethod("IsMocked"));
      ilgen.Emit(OpCodes.Ldc_I4_0);
      // Comparing with 0 yields 1 when IsMocked returned false, so the branch below goes to the
      // wrapper call.
      ilgen.Emit(OpCodes.Ceq);

      var lif = ilgen.DefineLabel();

      ilgen.Emit(OpCodes.Brtrue_S, lif);

      // injectedAction(arg0, arg1, .. argN)
      ilgen.Emit(OpCodes.Ldsfld, injectedActionFieldBuilder);
      for (int i = 0; i < narg; ++i) {
        ilgen.Emit(OpCodes.Ldarg, (short)i);
      }

      MethodInfo injectedActionInvokeMethodInfo = injectedActionType.GetMethod("Invoke");
      // TDelegate's Invoke must take Execute's parameters in the same order and return its return
      // type, because the arguments and result pass straight through the stack.
      ilgen.Emit(OpCodes.Callvirt, injectedActionInvokeMethodInfo);

      var lend = ilgen.DefineLabel();
      ilgen.Emit(OpCodes.Br_S, lend);
      ilgen.MarkLabel(lif);

      // wrapper(arg0, arg1, .. argN) aka call original
      ilgen.Emit(OpCodes.Ldsfld, wrapperFieldBuilder);
      for (int i = 0; i < narg; ++i) {
        ilgen.Emit(OpCodes.Ldarg, (short)i);
      }

      ilgen.Emit(OpCodes.Callvirt, injectedActionInvokeMethodInfo);

      ilgen.MarkLabel(lend);
      ilgen.Emit(OpCodes.Ret);

      var dynType = typeBuilder.CreateType();
      // Registers the assembly so the resolver can find it by its prefixed name.
      dynamicAssemblies.Add(assemblyNameDef.Name, assemblyBuilder);
      return dynType;
    }

    /// <summary>
    /// Produces "T" plus one "Tn" per parameter, e.g. a method with two parameters gives ["T",
    /// "T1", "T2"].
    /// </summary>
    string[] GetMethodTypesKey2(MethodInfo methodInfo) {
      var types = new List<string>();
      types.Add("T");
      int index = 1;
      Enumerable.Range(0, methodInfo.GetParameters().Length).ToList().ForEach(p => types.Add(string.Format("T{0}", index++)));
      return types.ToArray();
    }
  }
}
