/*
 * Defines the design-time report type, whose margin and printer properties pass reads and writes
 * straight through to the inherited pagesetting object and keep no state of their own. The margin
 * properties are hidden from the property grid, IntelliSense and code serialization. The printer
 * properties are hidden from the grid but still serialized, and each is written only when its
 * ShouldSerialize method or DefaultValue shows a non-default value. The class attributes link the
 * type to a root designer and a root code serializer through assembly-qualified type name strings.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Printing;


namespace DataReports.Design {
	/// <summary>
	/// These designer and serializer types are named by strings that are resolved when the design
	/// surface loads the class. They must match the assembly names and versions of those types,
	/// because they are not checked at compile time.
	/// </summary>
	[ToolboxItemFilter("DataReports", ToolboxItemFilterType.Prevent), ToolboxItem(false), 
	RootDesignerSerializer("DataReports.Design.ReportRootCodeDomSerializer,  DataReports.Design, "
			 + "Version=7.5.0.0, Culture=neutral", "System.ComponentModel.Design."
			 + "Serialization.CodeDomSerializer, System.Design, Version=4.0.0.0, Culture="
			 + "neutral, PublicKeyToken=b03f5f7f11d50a3a", true), Designer("DataReports.Design."
			 + "ReportRootDesigner, DataReports.Design, Version=7.5.0.0, Culture=neutral", 
			 typeof(IRootDesigner))]
	public class obtaDexReport : DataReports.obtaDexReport {		
		/// <summary>
		/// Hidden visibility stops the code serializer from writing assignments for this margin, so
		/// the margins are persisted only through whatever pagesetting itself serializes.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), 
		EditorBrowsable(EditorBrowsableState.Never)]
		public float MarginBottom { 
			get {return pagesetting.Margins.Bottom;}
			set {pagesetting.Margins.Bottom = value;}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), 
		EditorBrowsable(EditorBrowsableState.Never)]
		public float MarginLeft { 
			get {return pagesetting.Margins.Left;}
			set {pagesetting.Margins.Left = value;}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), 
		EditorBrowsable(EditorBrowsableState.Never)]
		public float MarginRight { 
			get {return pagesetting.Margins.Right;}
			set {pagesetting.Margins.Right = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), 
		EditorBrowsable(EditorBrowsableState.Never)]
		public float MarginTop { 
			get {return pagesetting.Margins.Top;}
			set {pagesetting.Margins.Top = value;}
		}

		#region "Printer Settings"
		/// <summary>Gets or sets a value indicating whether the printed output is ordered by the page number or the copy number.</summary>
		/// <returns>A member of the <see cref="T:DataReports.PrinterCollate" /> enumeration representing the collation ordering.</returns>
		[Browsable(false)]
		public PrinterCollate Collate { 
			get { return pagesetting.Collate; }
			set { pagesetting.Collate = value; }
		}
		/// <summary>
		/// By convention the designer calls ShouldSerialize plus the property name to decide
		/// whether to write the property. Here that happens only when Collate differs from
		/// DefaultCollate.
		/// </summary>
		public bool ShouldSerializeCollate() {
			return Collate != PrinterCollate.DefaultCollate;
		}

		/// <summary>
		/// DefaultValue(true) plays the same role as a ShouldSerialize method: the property is
		/// written only when it is false.
		/// </summary>
		[DefaultValue(true), Browsable(false)]
		public bool DefaultPaperSize {
			get {return pagesetting.DefaultPaperSize;}
			set {pagesetting.DefaultPaperSize = value;}
		}

		[DefaultValue(true), Browsable(false)]
		public bool DefaultPaperSource {
			get {return pagesetting.DefaultPaperSource;}
			set {pagesetting.DefaultPaperSource = value;}
		}
		/// <summary>Gets or sets a value that specifies the printer's duplex setting.</summary>
		/// <returns>One of the <see cref="T:DataReports.PrinterDuplex" /> values.</returns>
		[Browsable(false)]
		public PrinterDuplex Duplex {
			get { return pagesetting.Duplex; }
			set { pagesetting.Duplex = value; }
		}
		public bool ShouldSerializeDuplex() {
			return Duplex != PrinterDuplex.Default;
		}

		[Browsable(false)]
		public PaperSourceKind PaperSource {
			get { return pagesetting.PaperSource; }
			set { pagesetting.PaperSource = value; }
		}
		/// <summary>
		/// PaperSource is written whenever DefaultPaperSource is false, whatever its own value is,
		/// so the two properties are persisted together.
		/// </summary>
		public bool ShouldSerializePaperSource() {
			return !pagesetting.DefaultPaperSource;
		}
		#endregion

	}
}
