// Stand-in for Crystal Reports for .NET, namespace CrystalDecisions.CrystalReports.Engine
// (CrystalDecisions.CrystalReports.Engine.dll). No report engine and no .rpt designs: a ReportDocument
// keeps what the code hands it (report file, selection formulas, parameter values, sub-reports,
// logon info) and shows or exports exactly that as a plain HTML document. Own code written from the
// callers in src/, only the members they use.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Web;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
	public class ReportDocument : Component
	{
		private string fileName = "";
		private string name;
		private DataDefinition dataDefinition = new DataDefinition();
		private ReportDefinition reportDefinition = new ReportDefinition();
		private Database database = new Database();
		private ExportOptions exportOptions = new ExportOptions();
		private PrintOptions printOptions = new PrintOptions();
		private ArrayList subreports = new ArrayList();

		/// <summary>Keeps the report file's path; the design itself is not read.</summary>
		public void Load(string filename)
		{
			fileName = filename;
		}

		public DataDefinition DataDefinition
		{
			get { return dataDefinition; }
		}

		public ReportDefinition ReportDefinition
		{
			get { return reportDefinition; }
		}

		public Database Database
		{
			get { return database; }
		}

		public ExportOptions ExportOptions
		{
			get { return exportOptions; }
		}

		public PrintOptions PrintOptions
		{
			get { return printOptions; }
		}

		public string RecordSelectionFormula
		{
			get { return dataDefinition.RecordSelectionFormula; }
			set { dataDefinition.RecordSelectionFormula = value; }
		}

		public ReportDocument OpenSubreport(string subreportName)
		{
			foreach (ReportDocument sub in subreports)
				if (sub.name == subreportName)
					return sub;
			ReportDocument r = new ReportDocument();
			r.name = subreportName;
			subreports.Add(r);
			return r;
		}

		/// <summary>Writes the report, as the viewer shows it, to ExportOptions' disk file.</summary>
		public void Export()
		{
			DiskFileDestinationOptions disk = exportOptions.DestinationOptions as DiskFileDestinationOptions;
			if (exportOptions.ExportDestinationType != ExportDestinationType.DiskFile || disk == null || disk.DiskFileName == null)
				throw new InvalidOperationException("Export: no disk file destination");
			string path = disk.DiskFileName;
			// a path under the application's virtual directory is the download link too: write it there
			if (HttpContext.Current != null && path.StartsWith("/") && HttpRuntime.AppDomainAppVirtualPath != null
				&& path.StartsWith(HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/') + "/"))
				path = HttpContext.Current.Server.MapPath(path);
			string dir = Path.GetDirectoryName(path);
			if (dir != "" && !Directory.Exists(dir))
				Directory.CreateDirectory(dir);
			string html = "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"><title>"
				+ HttpUtility.HtmlEncode(ReportName) + "</title></head><body>" + ToHtml() + "</body></html>";
			File.WriteAllText(path, html, new UTF8Encoding(true));
		}

		internal virtual string ReportName
		{
			get { return name != null ? name : Path.GetFileName(fileName.Replace('\\', '/')); }
		}

		/// <summary>The report as plain HTML: its file and the values the code handed it.</summary>
		internal string ToHtml()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<table class=\"crystal-report\" border=\"1\" cellspacing=\"0\" cellpadding=\"3\" style=\"border-collapse:collapse;font-size:9pt\">");
			Row(sb, "报表", ReportName);
			if (fileName != "" && fileName != ReportName)
				Row(sb, "报表文件", fileName);
			if (dataDefinition.RecordSelectionFormula != "")
				Row(sb, "记录选择公式", dataDefinition.RecordSelectionFormula);
			if (dataDefinition.GroupSelectionFormula != "")
				Row(sb, "组选择公式", dataDefinition.GroupSelectionFormula);
			foreach (ParameterFieldDefinition p in dataDefinition.ParameterFields.List)
				Row(sb, "参数 " + p.Name, p.ValueText);
			foreach (Table t in database.Tables.List)
				if (t.LogOnInfo != null)
					Row(sb, "数据库", t.LogOnInfo.ConnectionInfo.ServerName + " / " + t.LogOnInfo.ConnectionInfo.DatabaseName);
			foreach (ReportDocument sub in subreports)
				sb.Append("<tr><th align=\"left\" valign=\"top\">子报表</th><td>").Append(sub.ToHtml()).Append("</td></tr>");
			sb.Append("</table>");
			return sb.ToString();
		}

		private static void Row(StringBuilder sb, string caption, string value)
		{
			sb.Append("<tr><th align=\"left\" valign=\"top\">").Append(HttpUtility.HtmlEncode(caption))
				.Append("</th><td>").Append(HttpUtility.HtmlEncode(value)).Append("</td></tr>");
		}
	}

	/// <summary>Base of the designer-generated report classes; the name is their ResourceName.</summary>
	public class ReportClass : ReportDocument
	{
		public virtual string ResourceName
		{
			get { return GetType().Name + ".rpt"; }
			set { }
		}

		internal override string ReportName
		{
			get { return ResourceName; }
		}
	}

	public class DataDefinition
	{
		private string recordSelectionFormula = "", groupSelectionFormula = "";
		private ParameterFieldDefinitions parameterFields = new ParameterFieldDefinitions();
		private FormulaFieldDefinitions formulaFields = new FormulaFieldDefinitions();
		private Groups groups = new Groups();

		public string RecordSelectionFormula
		{
			get { return recordSelectionFormula; }
			set { recordSelectionFormula = value == null ? "" : value; }
		}

		public string GroupSelectionFormula
		{
			get { return groupSelectionFormula; }
			set { groupSelectionFormula = value == null ? "" : value; }
		}

		public ParameterFieldDefinitions ParameterFields
		{
			get { return parameterFields; }
		}

		public FormulaFieldDefinitions FormulaFields
		{
			get { return formulaFields; }
		}

		public Groups Groups
		{
			get { return groups; }
		}
	}

	public abstract class FieldDefinition
	{
		internal string FieldName = "";

		public override string ToString()
		{
			return FieldName;
		}
	}

	public class FormulaFieldDefinition : FieldDefinition
	{
	}

	public class ParameterFieldDefinition : FieldDefinition, IParameterField
	{
		private string valueText = "";

		internal string Name
		{
			get { return FieldName; }
		}

		/// <summary>
		/// The field takes the value as it is when applied (the caller may change or reuse its value objects
		/// afterwards); a collection that holds the values applied to earlier fields gives the last one.
		/// </summary>
		public void ApplyCurrentValues(ParameterValues currentValues)
		{
			valueText = "";
			foreach (ParameterValue v in currentValues)
				valueText = v.ToString();
		}

		internal string ValueText
		{
			get { return valueText; }
		}
	}

	/// <summary>
	/// The report's parameter fields. Without the .rpt design a field is made on first use, by name, or
	/// by position (named "{n}").
	/// </summary>
	public class ParameterFieldDefinitions
	{
		internal ArrayList List = new ArrayList();

		public ParameterFieldDefinition this[string fieldName]
		{
			get
			{
				foreach (ParameterFieldDefinition p in List)
					if (p.Name == fieldName)
						return p;
				ParameterFieldDefinition n = new ParameterFieldDefinition();
				n.FieldName = fieldName;
				List.Add(n);
				return n;
			}
		}

		public ParameterFieldDefinition this[int index]
		{
			get
			{
				while (List.Count <= index)
					this["{" + List.Count + "}"].ToString();
				return (ParameterFieldDefinition)List[index];
			}
		}
	}

	public class FormulaFieldDefinitions
	{
		private ArrayList list = new ArrayList();

		public FormulaFieldDefinition this[int index]
		{
			get
			{
				while (list.Count <= index)
				{
					FormulaFieldDefinition f = new FormulaFieldDefinition();
					f.FieldName = "{@" + list.Count + "}";
					list.Add(f);
				}
				return (FormulaFieldDefinition)list[index];
			}
		}
	}

	public class Group
	{
		private FieldDefinition conditionField;

		public FieldDefinition ConditionField
		{
			get { return conditionField; }
			set { conditionField = value; }
		}
	}

	public class Groups
	{
		private ArrayList list = new ArrayList();

		public Group this[int index]
		{
			get
			{
				while (list.Count <= index)
					list.Add(new Group());
				return (Group)list[index];
			}
		}
	}

	public class ReportDefinition
	{
		private Sections sections = new Sections();
		private ReportObjects reportObjects = new ReportObjects();

		public Sections Sections
		{
			get { return sections; }
		}

		public ReportObjects ReportObjects
		{
			get { return reportObjects; }
		}
	}

	public class Section
	{
	}

	public class Sections
	{
		private ArrayList list = new ArrayList();

		public Section this[int index]
		{
			get
			{
				while (list.Count <= index)
					list.Add(new Section());
				return (Section)list[index];
			}
		}
	}

	public class ReportObject
	{
		public virtual ReportObjectKind Kind
		{
			get { return ReportObjectKind.FieldObject; }
		}
	}

	public class SubreportObject : ReportObject
	{
		private string subreportName = "";

		public override ReportObjectKind Kind
		{
			get { return ReportObjectKind.SubreportObject; }
		}

		public string SubreportName
		{
			get { return subreportName; }
		}
	}

	/// <summary>The objects of the report design; without the design there are none.</summary>
	public class ReportObjects
	{
		private ArrayList list = new ArrayList();

		public int Count
		{
			get { return list.Count; }
		}

		public ReportObject this[int index]
		{
			get { return (ReportObject)list[index]; }
		}
	}

	public class Database
	{
		private Tables tables = new Tables();

		public Tables Tables
		{
			get { return tables; }
		}
	}

	/// <summary>The tables of the report design; without the design there are none.</summary>
	public class Tables
	{
		internal ArrayList List = new ArrayList();

		public int Count
		{
			get { return List.Count; }
		}

		public Table this[int index]
		{
			get { return (Table)List[index]; }
		}
	}

	public class Table
	{
		internal TableLogOnInfo LogOnInfo;

		public void ApplyLogOnInfo(TableLogOnInfo logonInfo)
		{
			LogOnInfo = logonInfo;
		}
	}

	/// <summary>Page layout: A4 portrait, sizes in twips.</summary>
	public class PrintOptions
	{
		private PageMargins margins = new PageMargins(360, 360, 360, 360);

		public void ApplyPageMargins(PageMargins margins)
		{
			this.margins = margins;
		}

		public int PageContentWidth
		{
			get { return 11906 - margins.Left - margins.Right; }
		}

		public int PageContentHeight
		{
			get { return 16838 - margins.Top - margins.Bottom; }
		}
	}
}
