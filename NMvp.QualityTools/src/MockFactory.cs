using System;
using System.Collections.Generic;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.IO;
using System.Reflection;

namespace NMvp.QualityTools
{
    /// <summary>
    /// A Factory class for building Mock/Dynamic Views/Containers
    /// </summary>
    public static class MockFactory
    {
        /// <summary>
        /// A Constant to represent the main/default namespace for Dynamic Mocks.  
        /// </summary>
        private const string nameSpace = "NMvp.QualityTools.DynamicMocks";

        /// <summary>
        /// Creates a host mock.
        /// </summary>
        /// <returns></returns>
        public static IHost CreateHostMock()
        {
            return new HostMock();
        }

        /// <summary>
        /// Creates a View Mock for a specified contract.  All public properties on the 
        /// contract will be implemented as properties with a simple backing value.
        /// </summary>
        /// <typeparam name="ViewType">A ISupportsMocking Type.</typeparam>
        /// <returns>An Instance of the specified contract</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static ViewType CreateViewMock<ViewType>() where ViewType : IContract
        {
            return CreateViewMock<ViewType>(new Dictionary<string, object>());
        }
        /// <summary>
        /// Creates a View Mock for a specified contract.  All public properties on the 
        /// contract will be implemented as properties with a simple backing value.
        /// </summary>
        /// <typeparam name="ViewType">A ISupportsMocking Type.</typeparam>
        /// <returns>An Instance of the specified contract</returns>
        public static ViewType CreateViewMock<ViewType>(Dictionary<string, object> defaultValues) where ViewType : IContract
        {
            //we need to add this so the presenters treat isvalid as true.
            if (!defaultValues.ContainsKey("m_IsValid"))
            {
                // This adds the key to the caller's own dictionary, so the caller sees it
                // afterwards. A null dictionary throws here. The key names the backing field, so
                // it is set through the field branch below.
                defaultValues.Add("m_IsValid", true);
            }

            // The generated class is named after the contract plus "Mock", for example IOrderView
            // becomes IOrderViewMock. The lookup by full name below depends on this exact name.
            string className = typeof(ViewType).Name + "Mock";

            // Each call builds and compiles a new assembly. The namespace must hold the class
            // before the code is generated.
            CodeNamespace cn = InitializeNameSpace(nameSpace, typeof(ViewType));
            CreateViewClass(className, cn, typeof(ViewType));
            string code = GenerateCode(cn);
            Assembly a = CreateAssembly(code, typeof(ViewType));

            // The class is found by namespace constant plus class name. If either disagrees with
            // what was generated, GetType yields null and CreateInstance throws.
            ViewType o = (ViewType)Activator.CreateInstance(a.GetType(nameSpace + "." + className));

            foreach (KeyValuePair<string, object> kvp in defaultValues)
            {
                // Only public properties match here. A matching property without a setter is
                // skipped silently, and the key is not tried as a field.
                PropertyInfo pi = o.GetType().GetProperty(kvp.Key);
                if (pi != null)
                {
                    if (pi.CanWrite)
                    {
                        pi.SetValue(o, kvp.Value, null);
                    }
                }
                else
                {
                    // Keys that match no property fall back to a non-public instance field, such
                    // as the "m_"-prefixed backing fields. Keys matching neither are ignored.
                    FieldInfo fi = o.GetType().GetField(kvp.Key, System.Reflection.BindingFlags.Instance | BindingFlags.NonPublic);
                    if (fi != null)
                    {
                        fi.SetValue(o, kvp.Value);
                    }
                }
            }

            return o;
        }

        /// <summary>
        /// Creates a container Mock for a specific contract.
        /// </summary>
        /// <typeparam name="ContainerType">A IContainer Contract Type</typeparam>
        /// <typeparam name="ContainerItemPresenter">A PresenterBase that controls a Container Item.</typeparam>
        /// <returns>An instance of a container mock for the specified contract.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static ContainerType CreateContainerMock<ContainerType, ContainerItemPresenter>()
            where ContainerType : IContainer
            where ContainerItemPresenter : PresenterBase
        {
            string containerClassName = typeof(ContainerType).Name + "Mock";


            CodeNamespace cn = InitializeNameSpace(nameSpace, typeof(ContainerType));
            // Passing true makes the class derive from ContainerMock instead of EventRaiser.
            CodeTypeDeclaration cls = CreateClass(cn, typeof(ContainerType), containerClassName, true);

            // The generated AddView is marked override. The compiled code only builds if the base
            // class has an overridable AddView(string, Dictionary<string, object>) returning
            // IContainerItem.
            CodeMemberMethod addViewMethod = CreateAddViewMethod(typeof(ContainerType), typeof(ContainerItemPresenter));
            cls.Members.Add(addViewMethod);
            // The item class name must stay identical to the one the generated AddView
            // instantiates.
            CreateViewClass(typeof(ContainerType).Name + "ItemMock", cn, GetContractFromPresenter(typeof(ContainerItemPresenter)));

            string code = GenerateCode(cn);
            Assembly a = CreateAssembly(code, typeof(ContainerType));

            // With an empty argument array, the generated class needs a public parameterless
            // constructor.
            ContainerType ct = (ContainerType)Activator.CreateInstance(a.GetType(nameSpace + "." + containerClassName), new object[0]);
            return ct;
        }

        #region PrivateMethods
        /// <summary>
        /// Determines a view's contract from the ContainerItemPresenter
        /// </summary>
        /// <param name="typeOfPresenter">The type of the container item presenter</param>
        /// <returns>The type of contract on it's view.</returns>
        private static Type GetContractFromPresenter(Type typeOfPresenter)
        {
            // The presenter must expose exactly one public property named "View". Otherwise pi is
            // null and the loop throws, or GetProperty throws on an ambiguous match.
            PropertyInfo pi = typeOfPresenter.GetProperty("View");
            Type returnType = null;
            // GetInterfaces includes inherited interfaces, so any type extending IContract
            // qualifies. IContract itself does not list itself, so a View typed as IContract gives
            // null.
            foreach (Type t in pi.PropertyType.GetInterfaces())
            {
                if (t == typeof(IContract))
                {
                    returnType = pi.PropertyType;
                }
            }
            return returnType;
        }

        /// <summary>
        /// Initializes a codenamespace
        /// </summary>
        /// <param name="name"></param>
        /// <param name="contract"></param>
        /// <returns></returns>
        private static CodeNamespace InitializeNameSpace(string name, Type contract)
        {
            CodeNamespace cn = new CodeNamespace(name);
            cn.Imports.Add(new CodeNamespaceImport("System"));
            cn.Imports.Add(new CodeNamespaceImport("System.Text"));
            cn.Imports.Add(new CodeNamespaceImport("NMvp"));
            // The contract's namespace is imported so names used by the generated code resolve
            // without qualification.
            cn.Imports.Add(new CodeNamespaceImport(contract.Namespace));
            return cn;
        }
        /// <summary>
        /// creates a code type declaration for a specified contract.
        /// </summary>
        /// <param name="nameSpace">namespace the class will be added to.</param>
        /// <param name="contract">the code type that defines the methods/properties/fields to be implemented</param>
        /// <param name="name">the name of the class</param>
        /// <returns>returns the codedom class to be added to other classes</returns>
        private static CodeTypeDeclaration CreateClass(CodeNamespace nameSpace, Type contract, string name)
        {
            return CreateClass(nameSpace, contract, name, false);
        }
        /// <summary>
        /// creates a code type declaration for a specified contract.
        /// </summary>
        /// <param name="nameSpace">namespace the class will be added to.</param>
        /// <param name="contract">the code type that defines the methods/properties/fields to be implemented</param>
        /// <param name="name">the name of the class</param>
        /// <param name="isContainer">if this is being implemented as a container</param>
        /// <returns>returns the codedom class to be added to other classes</returns>
        private static CodeTypeDeclaration CreateClass(CodeNamespace nameSpace, Type contract, string name, bool isContainer)
        {
            // Order matters: the base class is added before the contract interface, because C#
            // requires a base class to come first in the base list.
            CodeTypeDeclaration cls = new CodeTypeDeclaration(name);
            cls.IsClass = true;
            if (isContainer)
            {
                cls.BaseTypes.Add(new CodeTypeReference(typeof(ContainerMock)));
            }
            else
            {
                cls.BaseTypes.Add(new CodeTypeReference(typeof(EventRaiser)));
            }
            cls.BaseTypes.Add(new CodeTypeReference(contract));
            cls.Attributes = MemberAttributes.Public;
            nameSpace.Types.Add(cls);
            return cls;
        }

        /// <summary>
        /// Define a property with a private backing value.
        /// </summary>
        /// <param name="cls">the code type to add this to</param>
        /// <param name="name">the name of the property</param>
        /// <param name="type">the type of the property</param>
        private static void CreateProperty(CodeTypeDeclaration cls, string name, Type type, GetSetTypes propertyType)
        {
            // The backing field is always "m_" plus the property name. That is why default values
            // can target fields such as m_IsValid.
            CodeMemberField cmf = new CodeMemberField(type.FullName, "m_" + name);
            cmf.Attributes = MemberAttributes.Private;
            cls.Members.Add(cmf);


            CodeMemberProperty cmp = new CodeMemberProperty();
            cmp.Attributes = MemberAttributes.Public;
            cmp.Type = new CodeTypeReference(type.FullName);
            cmp.Name = name;

            // Only the accessors the contract declares are emitted. A read-only property can still
            // be preset through its backing field.
            if (propertyType == GetSetTypes.ReadOnly || propertyType == GetSetTypes.ReadWrite)
            {
                cmp.HasGet = true;
                cmp.GetStatements.Add(new CodeSnippetExpression("return m_" + name));
            }
            else
            {
                cmp.HasGet = false;
            }

            if (propertyType == GetSetTypes.WriteOnly || propertyType == GetSetTypes.ReadWrite)
            {
                cmp.HasSet = true;
                cmp.SetStatements.Add(new CodeSnippetExpression("m_" + name + " = value"));
            }
            else
            {
                cmp.HasSet = false;
            }
            cls.Members.Add(cmp);
        }

        /// <summary>
        /// Emits the event plus a public RaiseX method. The method's single parameter takes the
        /// type of the delegate's second Invoke parameter, so the delegate must have the (sender,
        /// args) shape. Otherwise indexing throws.
        /// </summary>
        private static void CreateEvent(CodeTypeDeclaration cls, string name, Type type)
        {
            CodeMemberEvent cme = new CodeMemberEvent();
            cme.Name = name;
            cme.Type = new CodeTypeReference(type.FullName);
            cme.Attributes = MemberAttributes.Public;
            cls.Members.Add(cme);

            CodeMemberMethod cmm = new CodeMemberMethod();
            cmm.Name = "Raise" + name;
            cmm.Parameters.Add(new CodeParameterDeclarationExpression(type.GetMethod("Invoke").GetParameters()[1].ParameterType, "eventArgs"));
            cmm.Attributes = MemberAttributes.Public;

            // Raising with no subscribers does nothing; handlers receive the mock as sender.
            cmm.Statements.Add(new CodeSnippetStatement("if (" + name + "!=null){"));
            cmm.Statements.Add(new CodeSnippetStatement(name + "(this, eventArgs);"));
            cmm.Statements.Add(new CodeSnippetStatement("}"));

            cls.Members.Add(cmm);
        }

        /// <summary>
        /// Creates a view Class based off the contract
        /// </summary>
        /// <param name="className">the name of the class to create</param>
        /// <param name="cn">the namespace the class will be added to.</param>
        /// <param name="viewType">a type that implements a contract for an IView</param>
        private static void CreateViewClass(string className, CodeNamespace cn, Type viewType)
        {
            CodeTypeDeclaration cls = CreateClass(cn, viewType, className);

            // GetProperties and GetEvents on an interface do not return members of the interfaces
            // it extends. Each inherited interface is therefore walked explicitly, along with the
            // type itself.
            List<Type> ts = new List<Type>(viewType.GetInterfaces());
            ts.Add(viewType);
            foreach (Type t in ts)
            {
                PropertyInfo[] pis = t.GetProperties();
                foreach (PropertyInfo pi in pis)
                {
                    // A property that is both readable and writable maps to ReadWrite, readable
                    // only to ReadOnly, and anything else to WriteOnly.
                    CreateProperty(cls, pi.Name, pi.PropertyType, (pi.CanRead && pi.CanWrite) ? GetSetTypes.ReadWrite : pi.CanRead ? GetSetTypes.ReadOnly : GetSetTypes.WriteOnly);
                }

                EventInfo[] eis = t.GetEvents();
                foreach (EventInfo ei in eis)
                {
                    CreateEvent(cls, ei.Name, ei.EventHandlerType);
                }
            }
        }

        /// <summary>
        /// Creates a Method used to add a presenter
        /// </summary>
        /// <param name="containerType">The type of the container that one or more presenters can be added to.</param>
        /// <param name="containerItemPresenter">A presenter type that displays on a container item.</param>
        /// <returns></returns>
        private static CodeMemberMethod CreateAddViewMethod(Type containerType, Type containerItemPresenter)
        {
            CodeMemberMethod cmm = new CodeMemberMethod();
            cmm.Name = "AddView";
            cmm.Parameters.Add(new CodeParameterDeclarationExpression(typeof(string), "key"));
            cmm.Parameters.Add(new CodeParameterDeclarationExpression(typeof(Dictionary<string, object>), "propertyBag"));
            cmm.ReturnType = new CodeTypeReference(typeof(IContainerItem).FullName);
            cmm.Attributes = MemberAttributes.Public | MemberAttributes.Override;

            string code;
            // The item mock is declared through its contract type, so the presenter constructor
            // receives the contract.
            code = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} member = new {1}();", GetContractFromPresenter(containerItemPresenter).FullName, containerType.Name + "ItemMock");
            cmm.Statements.Add(new CodeSnippetStatement(code));

            code = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} pres = new {0}(member);", containerItemPresenter.FullName);
            cmm.Statements.Add(new CodeSnippetStatement(code));

            // The host presenter is attached before Init and Load, so both phases can already
            // reach it.
            code = "pres.SetHostPresenter(this.ContainerPresenter.HostPresenter);";
            cmm.Statements.Add(new CodeSnippetStatement(code));

            // Init runs before Load, each with true as the first call.
            code = "pres.Init(true);";
            cmm.Statements.Add(new CodeSnippetStatement(code));

            code = "pres.Load(true);";
            cmm.Statements.Add(new CodeSnippetStatement(code));

            code = "this.Presenters.Add(key, pres);";
            cmm.Statements.Add(new CodeSnippetStatement(code));

            code = "return member;";
            cmm.Statements.Add(new CodeSnippetStatement(code));
            return cmm;
        }

        /// <summary>
        /// Generates code for a specified Code Namespace
        /// </summary>
        /// <param name="nameSpace">the namespace to generate code on</param>
        /// <returns>a generated code string</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private static string GenerateCode(CodeNamespace nameSpace)
        {
            CSharpCodeProvider cscp = new CSharpCodeProvider();
            CodeGeneratorOptions cgo = new CodeGeneratorOptions();
            cgo.BracingStyle = "C";
            cgo.IndentString = "\t";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            StringWriter sw = new StringWriter(sb, System.Globalization.CultureInfo.InvariantCulture);
            cscp.GenerateCodeFromNamespace(nameSpace, sw, cgo);
            sw.Dispose();
            return sb.ToString();
        }

        /// <summary>
        /// creates an assembly from a (generated) code string.
        /// </summary>
        /// <param name="code">Generated Code String</param>
        /// <param name="contract">A contract to be consumed from the code.</param>
        /// <returns>An assembly</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        private static Assembly CreateAssembly(string code, Type contract)
        {
            CodeDomProvider cscp = new CSharpCodeProvider();
            CompilerParameters cp = new CompilerParameters();
            // These are referenced by file name only, so the compiler must be able to find
            // NMvp.dll and NMvp.QualityTools.dll. The contract's assembly is referenced by its
            // module file name.
            cp.ReferencedAssemblies.Add("NMvp.dll");
            cp.ReferencedAssemblies.Add("NMvp.QualityTools.dll");
            cp.ReferencedAssemblies.Add(contract.Assembly.ManifestModule.Name);
            cp.GenerateExecutable = false;

            //create our assembly
            CompilerResults cr = cscp.CompileAssemblyFromSource(cp, new string[] { code });
            CompilerErrorCollection errors = cr.Errors;
            // HasErrors ignores warnings. The message below still lists every entry, warnings
            // included, one per line.
            if (errors.HasErrors)
            {
                //we've got a problem.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (CompilerError ce in errors)
                {
                    sb.AppendLine(ce.ErrorText);
                }
                throw new InvalidOperationException(sb.ToString());
            }
            else
            {
                Assembly assembly = cr.CompiledAssembly;
                return assembly;
            }
        }
        #endregion
    }
}
