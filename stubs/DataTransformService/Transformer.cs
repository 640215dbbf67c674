// Stand-in for DataTransformService.Transformer (assembly DataTransformService), which is not part of
// the code at hand. Callers (src/Output.aspx.cs, src/BaseInfo/UserManage/sys_logfile_content.aspx.cs)
// set thePage, call Save(format) with the format the user picked (the file extension) and link to
// Request.ApplicationPath + "/DataTransformService/_DB/" + the returned file name. Own code written
// from those callers: Save writes the list the calling page left in Session["dtOutputSrc"] (a DataTable:
// its columns, then its rows), or, where there is none, what the page shows (its text boxes, labels and
// data grids), into that folder, as an HTML document (which Word, Excel and LibreOffice open; "xls" is
// such a table) or, for "txt"/"csv", as plain text.
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DataTransformService
{
	public class Transformer
	{
		/// <summary>
		/// The page whose contents are saved.
		/// </summary>
		public Page thePage;

		public Transformer()
		{
		}

		/// <summary>
		/// Writes the page's contents to ~/DataTransformService/_DB/ and returns the file name.
		/// </summary>
		public string Save(string format)
		{
			string ext = (format == null ? "" : format.Trim().TrimStart('.').ToLower());
			if (ext == "" || ext.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				ext = "htm";
			string folder = thePage.Server.MapPath("~/DataTransformService/_DB/");
			Directory.CreateDirectory(folder);
			string fileName = thePage.GetType().BaseType.Name + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "." + ext;

			bool plain = (ext == "txt" || ext == "csv");
			string sep = (ext == "csv" ? "," : "\t");
			StringBuilder sb = new StringBuilder();
			if (!plain)
				sb.Append("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" /></head><body>\n");
			DataTable table = thePage.Session["dtOutputSrc"] as DataTable;
			if (table != null)
				AppendTable(table, sb, plain, sep);
			else
				Append(thePage, sb, plain, sep);
			if (!plain)
				sb.Append("</body></html>\n");
			File.WriteAllText(Path.Combine(folder, fileName), sb.ToString(), new UTF8Encoding(true));
			return fileName;
		}

		private static void Append(Control parent, StringBuilder sb, bool plain, string sep)
		{
			foreach (Control c in parent.Controls)
			{
				if (!c.Visible)
					continue;
				if (c is DataGrid)
				{
					DataGrid grid = (DataGrid)c;
					if (!plain)
						sb.Append("<table border=\"1\">\n");
					AppendRow(grid.Columns.Count > 0 ? HeaderTexts(grid) : null, sb, plain, sep, true);
					foreach (DataGridItem item in grid.Items)
					{
						string[] cells = new string[item.Cells.Count];
						for (int i = 0; i < cells.Length; i++)
							cells[i] = CellText(item.Cells[i]);
						AppendRow(cells, sb, plain, sep, false);
					}
					if (!plain)
						sb.Append("</table>\n");
				}
				else if (c is TextBox || c is Label)
				{
					string text = (c is TextBox) ? ((TextBox)c).Text : ((Label)c).Text;
					if (text != null && text != "")
						sb.Append(plain ? text + "\r\n" : "<p>" + HttpUtility.HtmlEncode(text).Replace("\n", "<br>") + "</p>\n");
				}
				else if (c.HasControls())
					Append(c, sb, plain, sep);
			}
		}

		private static void AppendTable(DataTable table, StringBuilder sb, bool plain, string sep)
		{
			if (!plain)
				sb.Append("<table border=\"1\">\n");
			string[] cells = new string[table.Columns.Count];
			bool[] text = new bool[cells.Length];
			for (int i = 0; i < cells.Length; i++)
			{
				cells[i] = table.Columns[i].ColumnName;
				text[i] = (table.Columns[i].DataType == typeof(string));
			}
			AppendRow(cells, sb, plain, sep, true);
			foreach (DataRow row in table.Rows)
			{
				if (row.RowState == DataRowState.Deleted)
					continue;
				cells = new string[table.Columns.Count];
				for (int i = 0; i < cells.Length; i++)
					cells[i] = Convert.ToString(row[i]).Trim();
				AppendRow(cells, sb, plain, sep, false, text);
			}
			if (!plain)
				sb.Append("</table>\n");
		}

		private static string[] HeaderTexts(DataGrid grid)
		{
			string[] texts = new string[grid.Columns.Count];
			for (int i = 0; i < texts.Length; i++)
				texts[i] = grid.Columns[i].HeaderText;
			return texts;
		}

		private static string CellText(TableCell cell)
		{
			string text = cell.Text;
			if (text == "" && cell.Controls.Count > 0)
			{
				foreach (Control c in cell.Controls)
				{
					if (c is ITextControl)
						text += ((ITextControl)c).Text;
				}
			}
			return HttpUtility.HtmlDecode(text).Replace("\u00a0", " ").Trim();
		}

		/// <summary>
		/// Cells of a text column (text[i]) are marked as text for Excel (mso-number-format) and LibreOffice
		/// (sdnum), so codes such as "001" keep their zeros.
		/// </summary>
		private static void AppendRow(string[] cells, StringBuilder sb, bool plain, string sep, bool header, bool[] text = null)
		{
			if (cells == null)
				return;
			if (plain)
			{
				for (int i = 0; i < cells.Length; i++)
					sb.Append(i == 0 ? "" : sep).Append(Quote(cells[i], sep));
				sb.Append("\r\n");
				return;
			}
			sb.Append("<tr>");
			for (int i = 0; i < cells.Length; i++)
				sb.Append(header ? "<th>" : (text != null && text[i] ? "<td style=\"mso-number-format:'\\@'\" sdnum=\"2052;0;@\">" : "<td>"))
					.Append(HttpUtility.HtmlEncode(cells[i])).Append(header ? "</th>" : "</td>");
			sb.Append("</tr>\n");
		}

		/// <summary>
		/// A csv field that holds the separator, a quote or a line break goes in quotes, its quotes doubled.
		/// </summary>
		private static string Quote(string cell, string sep)
		{
			if (sep != "," || cell.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
				return cell;
			return "\"" + cell.Replace("\"", "\"\"") + "\"";
		}
	}
}
