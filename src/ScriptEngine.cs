/*
 * ScriptEngine: compiles a report's script (C# or VB) into an in-memory class and calls its
 * event methods for the report and its sections.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace DataReports
{
    /// <summary>
    /// Compiles and runs a report script.
    /// <para>The script is the body of a class: the engine wraps it in <c>public class
    /// DataReportsScript</c>, after using/Imports lines for System, System.Data, System.Drawing,
    /// System.Windows.Forms, DataReports (VB also Microsoft.VisualBasic) and each of
    /// ScriptRefNameSpaces. The script may declare fields (they keep their values for one
    /// Generate) and methods.</para>
    /// <para>An event method is named ObjectName_Method, where ObjectName is "Report" or a
    /// section's Name and Method is a <see cref="Methods"/> name, and takes two parameters:
    /// (sender, EventArgs). Report_Start, Report_End, Report_DataInitialize, Report_NoData and
    /// Report_DataFetch get (obtaDexReport, EventArgs); Report_PageInitialize gets
    /// (obtaDexReport, PageInitializeArgs); SectionName_Initialize gets (the Section, EventArgs);
    /// SectionName_OnPrint gets (SectionContext, EventArgs), whose GetControlContext gives a
    /// ControlContext to read or set a printed control's Value. Names match without regard to
    /// case; an event the script has no method for is skipped.</para>
    /// <para>The field <c>rpt</c> holds the report: every call whose sender is the report sets it,
    /// and Report_DataInitialize is called before any section event.</para>
    /// <example>C#:
    /// <code>
    /// int count;
    /// void Report_DataFetch(object sender, EventArgs e) { count++; }
    /// void Detail_OnPrint(SectionContext sc, EventArgs e)
    /// {
    ///     ControlContext cc = new ControlContext();
    ///     if (sc.GetControlContext(ref cc, "txtNo", false)) cc.Value = count.ToString();
    /// }
    /// </code>
    /// VB: <c>Sub Detail_OnPrint(sc As SectionContext, e As EventArgs)</c> ... <c>End Sub</c>.
    /// </example>
    /// <para>C# compiles with the framework's CodeDom provider; VB with Roslyn
    /// (Microsoft.CodeAnalysis.VisualBasic), whose diagnostics are turned into CompilerErrors.
    /// Error line numbers count lines of the wrapped source: subtract CodeStartIdx to get the
    /// line in the script.</para>
    /// </summary>
    internal class ScriptEngine : IDisposable
    {
        private const string ClassName = "DataReportsScript";
        private static readonly string[] DefaultNameSpaces =
            { "System", "System.Data", "System.Drawing", "System.Windows.Forms", "DataReports" };
        private static readonly string[] DefaultAssemblies =
            { "System.dll", "System.Data.dll", "System.Drawing.dll", "System.Windows.Forms.dll" };

        private string _source;
        private ScriptLanguage _language = ScriptLanguage.CSharp;
        private string[] _refAssemblies;
        private string[] _refNameSpaces;
        private CompilerErrorCollection _errors = new CompilerErrorCollection();
        private int _codeStartIdx;
        private object _instance;

        /// <summary>
        /// The user's script: the body of the script class.
        /// </summary>
        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public ScriptLanguage Language
        {
            get { return _language; }
            set { _language = value; }
        }

        /// <summary>
        /// Extra assemblies the script references: a file path, or a file name (".dll" may be
        /// left out) looked up in the framework's directory.
        /// </summary>
        public string[] ScriptRefAssemblies
        {
            get { return _refAssemblies; }
            set { _refAssemblies = value; }
        }

        /// <summary>
        /// Extra namespaces imported by the script.
        /// </summary>
        public string[] ScriptRefNameSpaces
        {
            get { return _refNameSpaces; }
            set { _refNameSpaces = value; }
        }

        /// <summary>
        /// The errors of the last Compile (warnings are left out).
        /// </summary>
        public CompilerErrorCollection Errors
        {
            get { return _errors; }
        }

        /// <summary>
        /// The number of lines the engine puts before the script in the compiled source.
        /// </summary>
        public int CodeStartIdx
        {
            get { return _codeStartIdx; }
        }

        /// <summary>
        /// True when a Compile(true) succeeded and its script object is ready for Invoke.
        /// </summary>
        public bool IsNew
        {
            get { return _instance != null; }
        }

        /// <summary>
        /// A script is worth compiling when it holds more than white space.
        /// </summary>
        public bool IsValid()
        {
            return _source != null && _source.Trim().Length > 0;
        }

        /// <summary>
        /// Compiles the script. With <paramref name="run"/> the assembly is loaded and a script
        /// object made for Invoke; without, the script is only checked. Returns false when there
        /// are errors (see Errors).
        /// </summary>
        public bool Compile(bool run)
        {
            Dispose();
            string code = BuildSource();
            List<string> refs = new List<string>(DefaultAssemblies);
            refs.Add(typeof(ScriptEngine).Assembly.Location);
            if (_refAssemblies != null)
                refs.AddRange(_refAssemblies);

            Assembly asm = _language == ScriptLanguage.VB
                ? CompileVB(code, refs, run)
                : CompileCSharp(code, refs, run);
            if (_errors.Count > 0)
                return false;
            if (run)
                _instance = asm.CreateInstance(ClassName);
            return true;
        }

        /// <summary>
        /// Calls the script's method objectName_method with <paramref name="args"/>; does
        /// nothing when the script has no such method. An exception thrown by the script reaches
        /// the caller as a TargetInvocationException.
        /// </summary>
        public void Invoke(string objectName, Methods method, object[] args)
        {
            if (_instance == null)
                return;
            if (args.Length > 0 && args[0] is obtaDexReport)
                _instance.GetType().GetField("rpt").SetValue(_instance, args[0]);

            string methodName = objectName + "_" + method.ToString();
            foreach (MethodInfo mi in _instance.GetType().GetMethods(
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
            {
                if (string.Equals(mi.Name, methodName, StringComparison.OrdinalIgnoreCase)
                    && mi.GetParameters().Length == args.Length)
                {
                    mi.Invoke(_instance, args);
                    return;
                }
            }
        }

        /// <summary>
        /// Drops the compiled script and its errors; IsNew is false until the next Compile(true).
        /// </summary>
        public void Dispose()
        {
            _instance = null;
            _errors.Clear();
        }

        /// <summary>
        /// Wraps the script in the imports and the script class, and sets CodeStartIdx.
        /// </summary>
        private string BuildSource()
        {
            bool vb = _language == ScriptLanguage.VB;
            List<string> head = new List<string>();
            List<string> nss = new List<string>(DefaultNameSpaces);
            if (vb)
                nss.Add("Microsoft.VisualBasic");
            if (_refNameSpaces != null)
                nss.AddRange(_refNameSpaces);
            foreach (string ns in nss)
            {
                if (ns != null && ns.Trim().Length > 0)
                    head.Add(vb ? "Imports " + ns.Trim() : "using " + ns.Trim() + ";");
            }
            if (vb)
            {
                head.Add("Public Class " + ClassName);
                head.Add("Public rpt As obtaDexReport");
            }
            else
            {
                head.Add("public class " + ClassName + " {");
                head.Add("public obtaDexReport rpt;");
            }
            _codeStartIdx = head.Count;

            StringBuilder sb = new StringBuilder();
            foreach (string line in head)
                sb.Append(line).Append('\n');
            sb.Append(_source).Append('\n');
            sb.Append(vb ? "End Class\n" : "}\n");
            return sb.ToString();
        }

        private Assembly CompileCSharp(string code, List<string> refs, bool run)
        {
            using (Microsoft.CSharp.CSharpCodeProvider provider = new Microsoft.CSharp.CSharpCodeProvider())
            {
                CompilerParameters options = new CompilerParameters();
                foreach (string r in refs)
                    options.ReferencedAssemblies.Add(ResolveReference(r));
                options.GenerateExecutable = false;
                options.GenerateInMemory = run;
                CompilerResults results = provider.CompileAssemblyFromSource(options, code);
                foreach (CompilerError error in results.Errors)
                {
                    if (!error.IsWarning)
                        _errors.Add(error);
                }
                return (_errors.Count == 0 && run) ? results.CompiledAssembly : null;
            }
        }

        private Assembly CompileVB(string code, List<string> refs, bool run)
        {
            List<Microsoft.CodeAnalysis.MetadataReference> mrefs = new List<Microsoft.CodeAnalysis.MetadataReference>();
            refs.Insert(0, typeof(object).Assembly.Location);
            refs.Add("Microsoft.VisualBasic.dll");
            foreach (string r in refs)
            {
                string path = ResolveReference(r);
                if (File.Exists(path))
                    mrefs.Add(Microsoft.CodeAnalysis.MetadataReference.CreateFromFile(path));
                else
                    _errors.Add(new CompilerError(string.Empty, 0, 0, "BC2017", "could not find library '" + r + "'"));
            }

            Microsoft.CodeAnalysis.SyntaxTree tree =
                Microsoft.CodeAnalysis.VisualBasic.VisualBasicSyntaxTree.ParseText(code);
            Microsoft.CodeAnalysis.VisualBasic.VisualBasicCompilation comp =
                Microsoft.CodeAnalysis.VisualBasic.VisualBasicCompilation.Create(
                    "DataReportsScript" + Guid.NewGuid().ToString("N"),
                    new Microsoft.CodeAnalysis.SyntaxTree[] { tree },
                    mrefs,
                    new Microsoft.CodeAnalysis.VisualBasic.VisualBasicCompilationOptions(
                        Microsoft.CodeAnalysis.OutputKind.DynamicallyLinkedLibrary));
            using (MemoryStream ms = new MemoryStream())
            {
                Microsoft.CodeAnalysis.Emit.EmitResult result = comp.Emit(ms);
                foreach (Microsoft.CodeAnalysis.Diagnostic d in result.Diagnostics)
                {
                    if (d.Severity != Microsoft.CodeAnalysis.DiagnosticSeverity.Error)
                        continue;
                    Microsoft.CodeAnalysis.Text.LinePosition pos = d.Location.GetLineSpan().StartLinePosition;
                    _errors.Add(new CompilerError(string.Empty, pos.Line + 1, pos.Character + 1,
                        d.Id, d.GetMessage()));
                }
                return (result.Success && run) ? Assembly.Load(ms.ToArray()) : null;
            }
        }

        /// <summary>
        /// A reference that is not an existing file is taken from the framework's directory.
        /// </summary>
        private static string ResolveReference(string reference)
        {
            if (File.Exists(reference))
                return reference;
            string name = reference;
            if (!name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase)
                && !name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                name += ".dll";
            return Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), name);
        }
    }
}
