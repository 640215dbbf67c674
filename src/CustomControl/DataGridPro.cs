/*
 * Extends the DataGridEX control with a scrollable positioned layer, paging, per-column truncation
 * of cell text, an arrow on selected rows, a double-click event and a way to read back the bound
 * data. The selection array and colours come from the base class. This class reads the selection
 * right after view state loads, resizes it after every DataBind and drops it on a page change.
 * Client script writes row indexes into hidden fields and submits the form; DataGridPro_Load then
 * raises the selection and double-click events. Render changes cell text only while writing and
 * puts it back afterwards.
 */
namespace brametra.CustomControl
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// 数据表格控件（DataGridPro.ascx）。在 DataGridEX 之上增加：
	/// 位置与大小（Align/Top/Left/Height/Width，表格放在可滚动的层中），双击事件 OnDblClick，
	/// 分页（PageSize），单元格文字截断（TruncateLength/SetColumnTruncate，完整文字作为提示），
	/// 选中行的箭头标记（DisplayArrowMark），取单元格的值（GetCellValue），
	/// 取绑定的数据源（GenSourceTable/GenSourceView），设置行的选择状态（SetSelectedRow）。
	/// 选择仍由 DataGridEX 处理：单击行时客户端把行号、Ctrl、Shift 写入隐藏字段
	/// （ID_iMouseClickedRowIndex、ID_bCtrl、ID_bShift）并提交表单；双击时另写
	/// ID_iMouseDblClickedRowIndex、ID_iMouseDblClickedColumnIndex。行号为当前页中的行序号（0 开始）。
	/// </summary>
	public abstract class DataGridPro : DataGridEX
	{
		/// <summary>
		/// 表格在页面中的位置：Full 从 (Left, Top) 铺满到窗口的右边和下边；Bottom 靠窗口下边
		/// </summary>
		public enum GridAlign
		{
			Full,
			Bottom
		}

		/// <summary>
		/// 双击行：行号（当前页中）、列号
		/// </summary>
		public delegate void dlgtDblClickEventHandler(ref DataGrid theDataGrid, int iMouseDblClickedRowIndex, int iMouseDblClickedColumnIndex);

		/// <summary>
		/// 双击某一行时触发（回发后，选择已更新）
		/// </summary>
		public event dlgtDblClickEventHandler OnDblClick;

		/// <summary>
		/// 单击行改变选择时触发（回发后，选择已更新）
		/// </summary>
		public new event delegateSelectedIndexChangedEventHandler functionSelectedIndexChangedEventHandler;

		// 没有设置 PageSize 时不分页
		private const int NoPaging = 100000;

		#region 属性
		/// <summary>
		/// 表格的位置（设置后表格放在绝对定位的层中）
		/// </summary>
		public GridAlign Align
		{
			get
			{
				object o = ViewState["Align"];
				// The getter falls back to Full, but Render checks the raw ViewState entry, so an
				// Align that was never set gives no layer positioning.
				return o == null ? GridAlign.Full : (GridAlign)o;
			}
			set
			{
				ViewState["Align"] = value;
			}
		}

		/// <summary>
		/// 层的上边距（像素）
		/// </summary>
		public int Top
		{
			get
			{
				object o = ViewState["Top"];
				return o == null ? 0 : (int)o;
			}
			set
			{
				ViewState["Top"] = value;
			}
		}

		/// <summary>
		/// 层的左边距（像素）
		/// </summary>
		public int Left
		{
			get
			{
				object o = ViewState["Left"];
				return o == null ? 0 : (int)o;
			}
			set
			{
				ViewState["Left"] = value;
			}
		}

		/// <summary>
		/// 层的高度（像素），0 为到窗口下边
		/// </summary>
		public int Height
		{
			get
			{
				object o = ViewState["Height"];
				return o == null ? 0 : (int)o;
			}
			set
			{
				ViewState["Height"] = value;
			}
		}

		/// <summary>
		/// 层的宽度（像素），0 为到窗口右边
		/// </summary>
		public int Width
		{
			get
			{
				object o = ViewState["Width"];
				return o == null ? 0 : (int)o;
			}
			set
			{
				ViewState["Width"] = value;
			}
		}

		/// <summary>
		/// 每页的行数（设置后分页）
		/// </summary>
		public int PageSize
		{
			get
			{
				// OnInit puts NoPaging into the grid without turning on AllowPaging, so this reads
				// 100000 until the setter runs and enables paging.
				return theDataGrid.PageSize;
			}
			set
			{
				theDataGrid.AllowPaging = true;
				theDataGrid.PageSize = value;
			}
		}

		/// <summary>
		/// 在选中行的第一列前显示箭头
		/// </summary>
		public bool DisplayArrowMark
		{
			get
			{
				object o = ViewState["DisplayArrowMark"];
				return o == null ? false : (bool)o;
			}
			set
			{
				ViewState["DisplayArrowMark"] = value;
			}
		}

		/// <summary>
		/// 单元格显示的最多字数，超出部分以“...”代替（完整文字作为提示）；0 或负数为不截断
		/// </summary>
		public int TruncateLength
		{
			get
			{
				object o = ViewState["TruncateLength"];
				// Defaults to 30 characters when never set.
				return o == null ? 30 : (int)o;
			}
			set
			{
				ViewState["TruncateLength"] = value;
			}
		}

		/// <summary>
		/// 选中的行数（没有绑定过数据时为 0；不允许选择时为 -1）
		/// </summary>
		public new int SelectedItemCount
		{
			get
			{
				if (!bAllowSelection)
				{
					return -1;
				}
				object o = ViewState["iSelectionCount"];
				return o == null ? 0 : (int)o;
			}
		}
		#endregion

		#region 方法
		/// <summary>
		/// 设置某一列显示的最多字数（0 或负数为不截断）
		/// </summary>
		public void SetColumnTruncate(int iColumn, int iLength)
		{
			// The column number is stored as a string key, so column 2 and a column titled "2"
			// share one entry.
			ColumnTruncate[iColumn.ToString()] = iLength;
		}

		/// <summary>
		/// 设置某一列（列标题或字段名）显示的最多字数（0 或负数为不截断）
		/// </summary>
		public void SetColumnTruncate(string szColumn, int iLength)
		{
			ColumnTruncate[szColumn] = iLength;
		}

		private Hashtable ColumnTruncate
		{
			get
			{
				// Created on first use and kept in ViewState, so the settings survive postbacks.
				Hashtable h = (Hashtable)ViewState["ColumnTruncate"];
				if (h == null)
				{
					h = new Hashtable();
					ViewState["ColumnTruncate"] = h;
				}
				return h;
			}
		}

		/// <summary>
		/// 单元格的值：去掉 HTML 编码和 &amp;nbsp;，去掉首尾空格；单元格中是控件时取控件的文字
		/// </summary>
		public string GetCellValue(TableCell cell)
		{
			// Plain text is decoded and trimmed. For example "A&amp;B&nbsp;" decodes to "A&B" plus
			// a non-breaking space, which becomes a normal space and is trimmed, giving "A&B". For
			// cells with controls, the first text-bearing child wins; literal controls are skipped
			// so whitespace between controls is ignored.
			string szText = cell.Text;
			if (szText == "" && cell.HasControls())
			{
				foreach (Control control in cell.Controls)
				{
					if (control is ITextControl && !(control is LiteralControl))
						return ((ITextControl)control).Text.Trim();
					if (control is IButtonControl)
						return ((IButtonControl)control).Text.Trim();
					if (control is HyperLink)
						return ((HyperLink)control).Text.Trim();
				}
				return "";
			}
			return HttpUtility.HtmlDecode(szText).Replace("\u00a0", " ").Trim();
		}

		/// <summary>
		/// 最近一次绑定的数据源（DataTable、DataView、DataSet 或 DataReader）的副本；
		/// 数据源是其他集合时，由表格中各行的值生成（列名为列标题）
		/// </summary>
		public DataTable GenSourceTable()
		{
			DataTable dtSource = (DataTable)ViewState["SourceTable"];
			if (dtSource != null)
			{
				// Returns a copy, so callers can't change the table that paging rebinds.
				return dtSource.Copy();
			}
			DataTable dt = new DataTable();
			// Counts columns from the first row's cells, or from the declared columns when there
			// are no rows. Repeated titles get "_" appended, so two 名称 columns become "名称" and
			// "名称_".
			int nColumns = theDataGrid.Items.Count > 0 ? theDataGrid.Items[0].Cells.Count : theDataGrid.Columns.Count;
			for (int j = 0; j < nColumns; j++)
			{
				string szName = "Column" + j.ToString();
				if (j < theDataGrid.Columns.Count && theDataGrid.Columns[j].HeaderText != "")
					szName = theDataGrid.Columns[j].HeaderText;
				while (dt.Columns.Contains(szName))
					szName += "_";
				dt.Columns.Add(szName, typeof(string));
			}
			foreach (DataGridItem item in theDataGrid.Items)
			{
				DataRow row = dt.NewRow();
				for (int j = 0; j < nColumns && j < item.Cells.Count; j++)
					row[j] = GetCellValue(item.Cells[j]);
				dt.Rows.Add(row);
			}
			return dt;
		}

		/// <summary>
		/// GenSourceTable 的视图（行的顺序与表格相同）
		/// </summary>
		public DataView GenSourceView()
		{
			return GenSourceTable().DefaultView;
		}

		/// <summary>
		/// 设置某一行（当前页中的行号）的选择状态
		/// </summary>
		public void SetSelectedRow(int iIndex, bool bSelected)
		{
			// Reads the selection on first use. Indexes outside the array are ignored. The count
			// changes only when the flag really changes. Colours are applied only to rows present
			// on the current page.
			if (!bAllowSelection)
				return;
			if (arr_bSelection == null)
				RetrieveSelection();
			if (arr_bSelection == null || iIndex < 0 || iIndex >= arr_bSelection.Length)
				return;
			if (arr_bSelection[iIndex] != bSelected)
			{
				arr_bSelection[iIndex] = bSelected;
				ViewState["iSelectionCount"] = SelectedItemCount + (bSelected ? 1 : -1);
			}
			if (iIndex < theDataGrid.Items.Count)
			{
				theDataGrid.Items[iIndex].BackColor = System.Drawing.Color.FromName(bSelected ? _ColorSelectedBackGround : _ColorUnSelectedBackGround);
				theDataGrid.Items[iIndex].ForeColor = System.Drawing.Color.FromName(bSelected ? _ColorSelectedForeGround : _ColorUnSelectedForeGround);
			}
		}

		/// <summary>
		/// 绑定数据。DataReader、DataView、DataSet 先转为 DataTable（保存下来供分页和 GenSourceTable 使用），
		/// 绑定后选择数组的长度与行数一致（保留原有行的选择）。
		/// </summary>
		public override void DataBind()
		{
			// Any supported source is turned into a DataTable; other sources give null.
			DataTable dt = ToDataTable(theDataGrid.DataSource, theDataGrid.DataMember);
			if (dt != null)
			{
				// 页面绑定后会把 DataSource 当作 DataView 读回（增加行），DataView 保留原样
				if (!(theDataGrid.DataSource is DataView))
				{
					theDataGrid.DataSource = dt;
					theDataGrid.DataMember = "";
				}
				// Saved for page changes, GenSourceTable and ColumnLimits.
				ViewState["SourceTable"] = dt;
				if (theDataGrid.AllowPaging)
				{
					// Pulls the page index back into range. For example, 45 rows with 20 per page
					// gives (45+19)/20 = 3 pages, so a page index of 5 becomes 2; with no rows it
					// becomes 0.
					int nPages = (dt.Rows.Count + theDataGrid.PageSize - 1) / theDataGrid.PageSize;
					if (theDataGrid.CurrentPageIndex >= nPages)
						theDataGrid.CurrentPageIndex = nPages > 0 ? nPages - 1 : 0;
				}
			}
			else
			{
				ViewState.Remove("SourceTable");
			}
			base.DataBind();
			// When the row count changes, the first rows keep their flags and the count is
			// recalculated. For example, old flags {F,T,F,T,F} bound to 3 rows become {F,T,F} with
			// a count of 1. The last clicked row falls back to 0 if it is now out of range.
			if (bAllowSelection && arr_bSelection != null && arr_bSelection.Length != theDataGrid.Items.Count)
			{
				bool[] arr_bNew = new bool[theDataGrid.Items.Count];
				int nCount = 0;
				for (int i = 0; i < arr_bNew.Length && i < arr_bSelection.Length; i++)
				{
					arr_bNew[i] = arr_bSelection[i];
					if (arr_bNew[i])
						nCount++;
				}
				arr_bSelection = arr_bNew;
				ViewState["iSelectionArray"] = arr_bSelection;
				ViewState["iSelectionCount"] = nCount;
				object o = ViewState["iLastMouseClickedRowIndex"];
				if (o == null || (int)o >= arr_bNew.Length)
					ViewState["iLastMouseClickedRowIndex"] = 0;
			}
		}

		/// <summary>
		/// A DataTable is returned as is, a DataView is copied in view order, and a DataSet gives
		/// the named member, otherwise its first table or null. A reader is read to the end. Any
		/// other source gives null.
		/// </summary>
		private static DataTable ToDataTable(object source, string szMember)
		{
			if (source is DataTable)
				return (DataTable)source;
			if (source is DataView)
				return ((DataView)source).ToTable();
			if (source is DataSet)
			{
				DataSet ds = (DataSet)source;
				if (szMember != null && szMember != "" && ds.Tables.Contains(szMember))
					return ds.Tables[szMember];
				return ds.Tables.Count > 0 ? ds.Tables[0] : null;
			}
			if (source is IDataReader)
			{
				// 与 MCUtil.GenDataTable 相同：列取读取器的名称和类型，不带约束
				IDataReader reader = (IDataReader)source;
				DataTable dt = new DataTable();
				for (int i = 0; i < reader.FieldCount; i++)
				{
					string szName = reader.GetName(i);
					while (dt.Columns.Contains(szName))
						szName += "_";
					dt.Columns.Add(szName, reader.GetFieldType(i));
				}
				// Rows.Add copies the values, so one buffer serves every row.
				object[] values = new object[reader.FieldCount];
				while (reader.Read())
				{
					reader.GetValues(values);
					dt.Rows.Add(values);
				}
				return dt;
			}
			return null;
		}
		#endregion

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			base.OnInit(e);
			InitializeComponent();
			// Keeps the grid effectively unpaged until the PageSize property is set.
			theDataGrid.PageSize = NoPaging;
		}

		private void InitializeComponent()
		{
			this.theDataGrid.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.theDataGrid_PageIndexChanged);
			this.Load += new System.EventHandler(this.DataGridPro_Load);
		}
		#endregion

		/// <summary>
		/// 在 DataGridEX 的脚本之前先定义一个空的 ID_OnWindowLoad：不认识 &lt;script for=window event=onload&gt;
		/// 的浏览器会立即执行该脚本，这时 DataGridEX 的函数还没有定义（真正的函数由后面的脚本定义，在 onload 时调用）。
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			// The key is per instance, so each grid registers this block once.
			Page.RegisterClientScriptBlock(this.UniqueID + "_DataGridProFirst", "<script language=javascript>\nfunction " + this.ID + "_OnWindowLoad(){}\n</script>\n");
			base.OnLoad(e);
		}

		#region 事件处理
		/// <summary>
		/// 在 DataGridEX 处理了单击（更新选择）之后执行：输出客户端脚本，触发选择改变和双击事件
		/// </summary>
		private void DataGridPro_Load(object sender, EventArgs e)
		{
			// Registered on every request, because the script and the row handlers are needed on
			// each page the grid renders.
			Page.RegisterClientScriptBlock(this.UniqueID + "_DataGridPro", ClientScript());
			theDataGrid.Attributes["onclick"] = this.ClientID + "_OnClick(event)";
			theDataGrid.Attributes["ondblclick"] = this.ClientID + "_OnDblClick(event)";

			// Events are raised only for postbacks.
			if (!IsPostBack)
				return;
			string szClicked = Request[this.ID + "_iMouseClickedRowIndex"];
			// Any non-empty clicked-row field raises the selection event, including the click sent
			// along with a double-click.
			if (bAllowSelection && szClicked != null && szClicked != "" && functionSelectedIndexChangedEventHandler != null)
			{
				functionSelectedIndexChangedEventHandler(ref theDataGrid, arr_bSelection, iMouseClickedRowIndex);
			}
			string szDblClicked = Request[this.ID + "_iMouseDblClickedRowIndex"];
			if (szDblClicked != null && szDblClicked != "" && OnDblClick != null)
			{
				// The column defaults to 0. A row outside the current page's items raises no
				// event.
				int iRow = int.Parse(szDblClicked);
				string szColumn = Request[this.ID + "_iMouseDblClickedColumnIndex"];
				int iColumn = (szColumn == null || szColumn == "") ? 0 : int.Parse(szColumn);
				if (iRow >= 0 && iRow < theDataGrid.Items.Count)
					OnDblClick(ref theDataGrid, iRow, iColumn);
			}
		}

		/// <summary>
		/// 翻页：用保存的数据源重新绑定，清除选择
		/// </summary>
		private void theDataGrid_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
		{
			// Nothing happens if no convertible source was ever bound. Otherwise the saved table
			// is rebound at the new page, and the selection entries are removed from view state
			// first.
			DataTable dt = (DataTable)ViewState["SourceTable"];
			if (dt == null)
				return;
			theDataGrid.CurrentPageIndex = e.NewPageIndex;
			theDataGrid.DataSource = dt;
			ViewState.Remove("iSelectionArray");
			ViewState.Remove("iSelectionCount");
			ViewState.Remove("iLastMouseClickedRowIndex");
			DataBind();
		}

		/// <summary>
		/// 表头着色，列可调整宽度时给表头单元格编号（与 DataGridEX 相同）；数据行的单元格保留原来的文字和控件
		/// </summary>
		protected override void theDataGrid_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Only the header row is styled, so data cells keep their text and controls.
			if (e.Item.ItemType != ListItemType.Header)
				return;
			e.Item.Attributes.Add("bgcolor", _ColorBackGroundTableHeader);
			e.Item.Attributes.Add("bordercolor", _ColorBorderTableHeader);
			if (bAllowTopMostHeader)
			{
				e.Item.Attributes.Add("id", this.ID + "_TableHeader");
				e.Item.Attributes.Add("style", "POSITION: absolute; Top:0px; border");
			}
			int i = 0;
			foreach (TableCell tableCell in e.Item.Cells)
			{
				tableCell.Wrap = false;
				if (bAllowResizing)
				{
					// Header cells are numbered from 0 only when column resizing is on.
					tableCell.Attributes.Add("id", this.ID + "_theDataGrid_Cell_" + i.ToString());
					i++;
					tableCell.Attributes.Add("width", "");
				}
			}
		}

		/// <summary>
		/// 恢复视图状态后即取出选择数组，使页面的 Page_Load 中也能取得选中的行
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
			RetrieveSelection();
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// Registered empty on every render, so a postback carries a double-click only if the
			// script set it just before submitting.
			this.Page.RegisterHiddenField(this.ID + "_iMouseDblClickedRowIndex", "");
			this.Page.RegisterHiddenField(this.ID + "_iMouseDblClickedColumnIndex", "");
		}
		#endregion

		#region 输出
		/// <summary>
		/// 单击、双击行的客户端脚本。有双击事件时，单击稍后才提交，以便双击取消它。
		/// 没有 IE 的 &lt;script for=... event=...&gt; 的浏览器，由这里挂接 DataGridEX 调整列宽的函数。
		/// </summary>
		private string ClientScript()
		{
			string C = this.ClientID;
			string I = this.ID;
			StringBuilder sb = new StringBuilder();
			sb.Append("<script language=javascript>\n");
			sb.Append("var " + C + "_timer=null;\n");
			sb.Append("function " + C + "_Set(n,v){var o=document.getElementById(n)||document.getElementsByName(n)[0];if(o)o.value=v;}\n");
			sb.Append("function " + C + "_Submit(){var o=document.getElementById(\"" + theDataGrid.ClientID + "\");while(o&&o.tagName!=\"FORM\")o=o.parentNode;if(o)o.submit();}\n");
			// Walks up from the clicked element to its cell. Clicks inside inputs, selects, text
			// areas, links, buttons or nested tables are ignored, as are rows without itemindex,
			// which Render gives only to data rows.
			sb.Append("function " + C + "_Cell(e){var o=e.target||e.srcElement;while(o&&o.tagName!=\"TD\"&&o.tagName!=\"TH\"){var t=o.tagName;if(t==\"INPUT\"||t==\"SELECT\"||t==\"TEXTAREA\"||t==\"A\"||t==\"BUTTON\"||t==\"TABLE\")return null;o=o.parentNode;}");
			sb.Append("if(!o||o.parentNode.getAttribute(\"itemindex\")==null)return null;return o;}\n");
			// A _bDrag value of "1" means a column drag is in progress, so the click is ignored.
			sb.Append("function " + C + "_OnClick(e){e=e||window.event;var d=document.getElementById(\"" + I + "_bDrag\")||document.getElementsByName(\"" + I + "_bDrag\")[0];if(d&&d.value==\"1\")return;");
			sb.Append("var td=" + C + "_Cell(e);if(!td)return;");
			if (bAllowSelection)
			{
				sb.Append(C + "_Set(\"" + I + "_iMouseClickedRowIndex\",td.parentNode.getAttribute(\"itemindex\"));");
				sb.Append(C + "_Set(\"" + I + "_bCtrl\",e.ctrlKey?\"true\":\"false\");" + C + "_Set(\"" + I + "_bShift\",e.shiftKey?\"true\":\"false\");");
				// With a double-click handler, the submit waits 300 ms so that a double-click can
				// cancel it; otherwise it runs at once.
				sb.Append("if(" + C + "_timer)window.clearTimeout(" + C + "_timer);" + C + "_timer=window.setTimeout(function(){" + C + "_timer=null;" + C + "_Submit();}," + (OnDblClick != null ? "300" : "0") + ");");
			}
			sb.Append("}\n");
			sb.Append("function " + C + "_OnDblClick(e){e=e||window.event;var td=" + C + "_Cell(e);if(!td)return;");
			if (OnDblClick != null)
			{
				// Cancels the pending single-click submit, selects the row alone without Ctrl or
				// Shift, records the row and the cell index, and submits at once.
				sb.Append("if(" + C + "_timer){window.clearTimeout(" + C + "_timer);" + C + "_timer=null;}var r=td.parentNode.getAttribute(\"itemindex\");");
				sb.Append(C + "_Set(\"" + I + "_iMouseClickedRowIndex\",r);" + C + "_Set(\"" + I + "_bCtrl\",\"false\");" + C + "_Set(\"" + I + "_bShift\",\"false\");");
				sb.Append(C + "_Set(\"" + I + "_iMouseDblClickedRowIndex\",r);" + C + "_Set(\"" + I + "_iMouseDblClickedColumnIndex\",td.cellIndex);" + C + "_Submit();");
			}
			sb.Append("}\n");
			if (bAllowResizing)
			{
				// Without IE's document.documentMode, the base class's resize functions are
				// attached through addEventListener. try/catch covers functions that aren't
				// defined.
				sb.Append("if(!document.documentMode&&window.addEventListener){\n");
				sb.Append("window.addEventListener(\"load\",function(){try{" + I + "_OnWindowLoad();}catch(x){}},false);\n");
				sb.Append("document.addEventListener(\"mousedown\",function(){try{" + I + "_OnDocumentMouseDown();}catch(x){}},false);\n");
				sb.Append("document.addEventListener(\"mousemove\",function(){try{" + I + "_OnDocumentMouseMove();}catch(x){}},false);\n");
				sb.Append("document.addEventListener(\"mouseup\",function(){try{" + I + "_OnDocumentMouseUp();}catch(x){}},false);\n");
				sb.Append("}\n");
			}
			sb.Append("</script>\n");
			return sb.ToString();
		}

		/// <summary>
		/// 表格放在层中输出；输出时截断过长的文字、标记选中的行（只影响输出，不影响保存的状态）
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			// With Align set, for example Full with Left 10, Top 40, Width 0 and Height 0, the
			// style is "POSITION:absolute;OVERFLOW:auto;LEFT:10px;RIGHT:0px;TOP:40px;BOTTOM:0px;".
			// Bottom with Height 200 uses BOTTOM:0px;HEIGHT:200px and ignores Top.
			string szStyle = "";
			if (ViewState["Align"] != null)
			{
				szStyle = "POSITION:absolute;OVERFLOW:auto;LEFT:" + Left + "px;";
				szStyle += Width > 0 ? "WIDTH:" + Width + "px;" : "RIGHT:0px;";
				if (Align == GridAlign.Full)
					szStyle += "TOP:" + Top + "px;" + (Height > 0 ? "HEIGHT:" + Height + "px;" : "BOTTOM:0px;");
				else
					szStyle += "BOTTOM:0px;" + (Height > 0 ? "HEIGHT:" + Height + "px;" : "TOP:" + Top + "px;");
			}
			else
			{
				// Without Align, the grid is positioned only if Top or Left was set, and it
				// scrolls only in the dimensions given.
				if (ViewState["Top"] != null || ViewState["Left"] != null)
					szStyle += "POSITION:absolute;LEFT:" + Left + "px;TOP:" + Top + "px;";
				if (Width > 0)
					szStyle += "OVERFLOW:auto;WIDTH:" + Width + "px;";
				if (Height > 0)
					szStyle += "OVERFLOW:auto;HEIGHT:" + Height + "px;";
			}

			// 输出时修改的单元格：单元格、原文字、原提示
			ArrayList arrChanged = new ArrayList();
			int[] arr_iLimit = ColumnLimits();
			for (int i = 0; i < theDataGrid.Items.Count; i++)
			{
				DataGridItem item = theDataGrid.Items[i];
				// itemindex is the row's position in Items; the click script sends it back as the
				// row number.
				item.Attributes["itemindex"] = i.ToString();
				for (int j = 0; j < item.Cells.Count; j++)
				{
					TableCell cell = item.Cells[j];
					// Cells with controls or markup are skipped, so truncation never cuts through
					// a tag.
					if (cell.HasControls() || cell.Text.IndexOf('<') >= 0)
						continue;
					int iLimit = j < arr_iLimit.Length ? arr_iLimit[j] : TruncateLength;
					string szText = HttpUtility.HtmlDecode(cell.Text);
					bool bArrow = (j == 0 && DisplayArrowMark && IsRowSelected(i));
					// With a limit of 30, a 35-character text shows its first 30 characters
					// HTML-encoded plus "...", and the full text becomes the tooltip.
					bool bTruncate = (iLimit > 0 && szText.Length > iLimit);
					if (!bArrow && !bTruncate)
						continue;
					arrChanged.Add(new object[] {cell, cell.Text, cell.ToolTip});
					if (bTruncate)
					{
						cell.ToolTip = szText;
						cell.Text = HttpUtility.HtmlEncode(szText.Substring(0, iLimit)) + "...";
					}
					if (bArrow)
						cell.Text = "&#9658;" + cell.Text;
				}
			}

			writer.Write("<div id=\"" + this.ClientID + "_Layer\" style=\"" + szStyle + "\">");
			base.Render(writer);
			writer.Write("</div>");

			// Restores the original text and tooltips so view state and later code see the real
			// values.
			foreach (object[] arrCell in arrChanged)
			{
				((TableCell)arrCell[0]).Text = (string)arrCell[1];
				((TableCell)arrCell[0]).ToolTip = (string)arrCell[2];
			}
		}

		private bool IsRowSelected(int iIndex)
		{
			return bAllowSelection && arr_bSelection != null && iIndex < arr_bSelection.Length && arr_bSelection[iIndex];
		}

		/// <summary>
		/// 各列的最多字数（SetColumnTruncate 按列号或列标题、字段名设置的，其余为 TruncateLength）
		/// </summary>
		private int[] ColumnLimits()
		{
			// Precedence is column number, then column title, then a bound column's DataField.
			// Columns generated after the declared ones use the saved table's column names. For
			// example, with 2 declared columns, j=3 maps to dt.Columns[1].
			int nColumns = theDataGrid.Items.Count > 0 ? theDataGrid.Items[0].Cells.Count : 0;
			int[] arr_iLimit = new int[nColumns];
			Hashtable h = (Hashtable)ViewState["ColumnTruncate"];
			DataTable dt = (DataTable)ViewState["SourceTable"];
			for (int j = 0; j < nColumns; j++)
			{
				arr_iLimit[j] = TruncateLength;
				if (h == null)
					continue;
				string szHeader = null, szField = null;
				if (j < theDataGrid.Columns.Count)
				{
					szHeader = theDataGrid.Columns[j].HeaderText;
					if (theDataGrid.Columns[j] is BoundColumn)
						szField = ((BoundColumn)theDataGrid.Columns[j]).DataField;
				}
				else if (theDataGrid.AutoGenerateColumns && dt != null && j - theDataGrid.Columns.Count < dt.Columns.Count)
				{
					szField = dt.Columns[j - theDataGrid.Columns.Count].ColumnName;
				}
				if (h.ContainsKey(j.ToString()))
					arr_iLimit[j] = (int)h[j.ToString()];
				else if (szHeader != null && h.ContainsKey(szHeader))
					arr_iLimit[j] = (int)h[szHeader];
				else if (szField != null && h.ContainsKey(szField))
					arr_iLimit[j] = (int)h[szField];
			}
			return arr_iLimit;
		}
		#endregion
	}
}
