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
        private const string ClassName_pm = "DataReportsScript";
        private static readonly string[] DefaultNameSpaces_pm =
            { "System", "System.Data", "System.Drawing", "System.Windows.Forms", "DataReports" };
        private static readonly string[] DefaultAssemblies_pm =
            { "System.dll", "System.Data.dll", "System.Drawing.dll", "System.Windows.Forms.dll" };

        private string _source_pm;
        private ScriptLanguage _language_pm = ScriptLanguage.CSharp;
        private string[] _refAssemblies_pm;
        private string[] _refNameSpaces_pm;
        private CompilerErrorCollection _errors_pm = new CompilerErrorCollection();
        private int _codeStartIdx_pm;
        private object _instance_pm;

        /// <summary>
        /// The user's script: the body of the script class.
        /// </summary>
        public string Source
        {
            get { return _source_pm; }
            set { _source_pm = value; }
        }

        public ScriptLanguage Language
        {
            get { return _language_pm; }
            set { _language_pm = value; }
        }

        /// <summary>
        /// Extra assemblies the script references: a file path, or a file name (".dll" may be
        /// left out) looked up in the framework's directory.
        /// </summary>
        public string[] ScriptRefAssemblies
        {
            get { return _refAssemblies_pm; }
            set { _refAssemblies_pm = value; }
        }

        /// <summary>
        /// Extra namespaces imported by the script.
        /// </summary>
        public string[] ScriptRefNameSpaces
        {
            get { return _refNameSpaces_pm; }
            set { _refNameSpaces_pm = value; }
        }

        /// <summary>
        /// The errors of the last Compile (warnings are left out).
        /// </summary>
        public CompilerErrorCollection Errors
        {
            get { return _errors_pm; }
        }

        /// <summary>
        /// The number of lines the engine puts before the script in the compiled source.
        /// </summary>
        public int CodeStartIdx
        {
            get { return _codeStartIdx_pm; }
        }

        /// <summary>
        /// True when a Compile(true) succeeded and its script object is ready for Invoke.
        /// </summary>
        public bool IsNew
        {
            get { return _instance_pm != null; }
        }

        /// <summary>
        /// A script is worth compiling when it holds more than white space.
        /// </summary>
        public bool IsValid()
        {
            return _source_pm != null && _source_pm.Trim().Length > 0;
        }

        /// <summary>
        /// Compiles the script. With <paramref name="run_pm"/> the assembly is loaded and a script
        /// object made for Invoke; without, the script is only checked. Returns false when there
        /// are errors (see Errors).
        /// </summary>
        public bool Compile(bool run_pm)
        {
            Dispose();
            string code_pm = BuildSource_pm();
            List<string> refs_pm = new List<string>(DefaultAssemblies_pm);
            refs_pm.Add(typeof(ScriptEngine).Assembly.Location);
            if (_refAssemblies_pm != null)
                refs_pm.AddRange(_refAssemblies_pm);

            Assembly asm_pm = _language_pm == ScriptLanguage.VB
                ? CompileVB_pm(code_pm, refs_pm, run_pm)
                : CompileCSharp_pm(code_pm, refs_pm, run_pm);
            if (_errors_pm.Count > 0)
                return false;
            if (run_pm)
                _instance_pm = asm_pm.CreateInstance(ClassName_pm);
            return true;
        }

        /// <summary>
        /// Calls the script's method objectName_method with <paramref name="args_pm"/>; does
        /// nothing when the script has no such method. An exception thrown by the script reaches
        /// the caller as a TargetInvocationException.
        /// </summary>
        public void Invoke(string objectName, Methods method, object[] args_pm)
        {
            if (_instance_pm == null)
                return;
            if (args_pm.Length > 0 && args_pm[0] is obtaDexReport)
                _instance_pm.GetType().GetField("rpt").SetValue(_instance_pm, args_pm[0]);

            string name_pm = objectName + "_" + method.ToString();
            foreach (MethodInfo mi in _instance_pm.GetType().GetMethods(
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
            {
                if (string.Equals(mi.Name, name_pm, StringComparison.OrdinalIgnoreCase)
                    && mi.GetParameters().Length == args_pm.Length)
                {
                    mi.Invoke(_instance_pm, args_pm);
                    return;
                }
            }
        }

        /// <summary>
        /// Drops the compiled script and its errors; IsNew is false until the next Compile(true).
        /// </summary>
        public void Dispose()
        {
            _instance_pm = null;
            _errors_pm.Clear();
        }

        /// <summary>
        /// Wraps the script in the imports and the script class, and sets CodeStartIdx.
        /// </summary>
        private string BuildSource_pm()
        {
            bool vb_pm = _language_pm == ScriptLanguage.VB;
            List<string> head_pm = new List<string>();
            List<string> nss_pm = new List<string>(DefaultNameSpaces_pm);
            if (vb_pm)
                nss_pm.Add("Microsoft.VisualBasic");
            if (_refNameSpaces_pm != null)
                nss_pm.AddRange(_refNameSpaces_pm);
            foreach (string ns in nss_pm)
            {
                if (ns != null && ns.Trim().Length > 0)
                    head_pm.Add(vb_pm ? "Imports " + ns.Trim() : "using " + ns.Trim() + ";");
            }
            if (vb_pm)
            {
                head_pm.Add("Public Class " + ClassName_pm);
                head_pm.Add("Public rpt As obtaDexReport");
            }
            else
            {
                head_pm.Add("public class " + ClassName_pm + " {");
                head_pm.Add("public obtaDexReport rpt;");
            }
            _codeStartIdx_pm = head_pm.Count;

            StringBuilder sb_pm = new StringBuilder();
            foreach (string line in head_pm)
                sb_pm.Append(line).Append('\n');
            sb_pm.Append(_source_pm).Append('\n');
            sb_pm.Append(vb_pm ? "End Class\n" : "}\n");
            return sb_pm.ToString();
        }

        private Assembly CompileCSharp_pm(string code_pm, List<string> refs_pm, bool run_pm)
        {
            using (Microsoft.CSharp.CSharpCodeProvider provider_pm = new Microsoft.CSharp.CSharpCodeProvider())
            {
                CompilerParameters options_pm = new CompilerParameters();
                foreach (string r in refs_pm)
                    options_pm.ReferencedAssemblies.Add(ResolveReference_pm(r));
                options_pm.GenerateExecutable = false;
                options_pm.GenerateInMemory = run_pm;
                CompilerResults results_pm = provider_pm.CompileAssemblyFromSource(options_pm, code_pm);
                foreach (CompilerError error_pm in results_pm.Errors)
                {
                    if (!error_pm.IsWarning)
                        _errors_pm.Add(error_pm);
                }
                return (_errors_pm.Count == 0 && run_pm) ? results_pm.CompiledAssembly : null;
            }
        }

        private Assembly CompileVB_pm(string code_pm, List<string> refs_pm, bool run_pm)
        {
            List<Microsoft.CodeAnalysis.MetadataReference> mrefs_pm = new List<Microsoft.CodeAnalysis.MetadataReference>();
            refs_pm.Insert(0, typeof(object).Assembly.Location);
            refs_pm.Add("Microsoft.VisualBasic.dll");
            foreach (string r in refs_pm)
            {
                string path_pm = ResolveReference_pm(r);
                if (File.Exists(path_pm))
                    mrefs_pm.Add(Microsoft.CodeAnalysis.MetadataReference.CreateFromFile(path_pm));
                else
                    _errors_pm.Add(new CompilerError(string.Empty, 0, 0, "BC2017", "could not find library '" + r + "'"));
            }

            Microsoft.CodeAnalysis.SyntaxTree tree_pm =
                Microsoft.CodeAnalysis.VisualBasic.VisualBasicSyntaxTree.ParseText(code_pm);
            Microsoft.CodeAnalysis.VisualBasic.VisualBasicCompilation comp_pm =
                Microsoft.CodeAnalysis.VisualBasic.VisualBasicCompilation.Create(
                    "DataReportsScript" + Guid.NewGuid().ToString("N"),
                    new Microsoft.CodeAnalysis.SyntaxTree[] { tree_pm },
                    mrefs_pm,
                    new Microsoft.CodeAnalysis.VisualBasic.VisualBasicCompilationOptions(
                        Microsoft.CodeAnalysis.OutputKind.DynamicallyLinkedLibrary));
            using (MemoryStream ms_pm = new MemoryStream())
            {
                Microsoft.CodeAnalysis.Emit.EmitResult result_pm = comp_pm.Emit(ms_pm);
                foreach (Microsoft.CodeAnalysis.Diagnostic d in result_pm.Diagnostics)
                {
                    if (d.Severity != Microsoft.CodeAnalysis.DiagnosticSeverity.Error)
                        continue;
                    Microsoft.CodeAnalysis.Text.LinePosition pos_pm = d.Location.GetLineSpan().StartLinePosition;
                    _errors_pm.Add(new CompilerError(string.Empty, pos_pm.Line + 1, pos_pm.Character + 1,
                        d.Id, d.GetMessage()));
                }
                return (result_pm.Success && run_pm) ? Assembly.Load(ms_pm.ToArray()) : null;
            }
        }

        /// <summary>
        /// A reference that is not an existing file is taken from the framework's directory.
        /// </summary>
        private static string ResolveReference_pm(string ref_pm)
        {
            if (File.Exists(ref_pm))
                return ref_pm;
            string name_pm = ref_pm;
            if (!name_pm.EndsWith(".dll", StringComparison.OrdinalIgnoreCase)
                && !name_pm.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                name_pm += ".dll";
            return Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), name_pm);
        }
    }
}
