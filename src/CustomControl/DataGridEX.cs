/*
 * A base user control wraps a DataGrid to add row hover colouring, click selection (single, Ctrl
 * toggle and Shift range), column resizing by dragging header borders, and an optional header row
 * that stays at the top while the page scrolls. Page_Load attaches table attributes, builds one
 * JavaScript string in szClientScript (event blocks first, then function definitions) and
 * registers it under a key built from the control ID. The browser script writes clicks, modifier
 * keys, drag state and column widths into hidden fields, which RegisterHiddenField adds during
 * OnPreRender. On the next postback UpdateSelection reads those fields and changes the selection
 * array. The selection array, the selected count and the Shift anchor persist in view state, and
 * DataBind must create them before any selection method uses them.
 */
namespace brametra.CustomControl
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Abstract, so it is used through a derived user control whose markup supplies theDataGrid;
	/// every client element name is prefixed with this.ID so several instances can share a page.
	/// </summary>
	public abstract class DataGridEX : UserControl
	{
		/// <summary>
		/// Row index of the data item clicked in this request, counted from the first data row; -1
		/// means no usable click, and it is passed unchanged to selection handlers.
		/// </summary>
		protected int iMouseClickedRowIndex = -1;
		/// <summary>
		/// Shared position for the GetFirst/Next/Last/Previous iteration methods; -1 means
		/// iteration has not started or has run past the end.
		/// </summary>
		protected int iCursor = -1;
		protected bool bControl;
		/// <summary>
		/// One flag per grid item, loaded from view state entry "iSelectionArray" by DataBind or
		/// RetrieveSelection; it stays null until one of them runs.
		/// </summary>
		protected bool[] arr_bSelection;
		/// <summary>
		/// Accumulates every script element generated for this request; the OutputClientScript
		/// methods only append to it, so call order decides the order in the page.
		/// </summary>
		protected string szClientScript = "";
				
		/// <summary>
		/// The generated script finds the rendered table as this.ID + "_theDataGrid", and
		/// InitializeComponent subscribes to its ItemDataBound, so the field must be set before
		/// OnInit runs.
		/// </summary>
		public DataGrid theDataGrid;
		
		/// <summary>
		/// Raised only by SaveColumnsWidth, with the comma-separated width list posted back from
		/// the browser, for example "80,120,60".
		/// </summary>
		public delegate void delegateSaveColumnsWidth(string szColumnsWidth);
		private delegateSaveColumnsWidth SaveColumnsWidthHandler = null;
		public event delegateSaveColumnsWidth functionsSaveColumnsWidth
		{
			add
			{
				SaveColumnsWidthHandler += value;
			}
			remove
			{
				SaveColumnsWidthHandler -= value;
			}
		}
		/// <summary>
		/// Raised by OnSelectedIndexChanged on each postback while selection is on; handlers
		/// receive the grid by reference, the selection flags and the clicked row index.
		/// </summary>
		public delegate void delegateSelectedIndexChangedEventHandler(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex);
		private delegateSelectedIndexChangedEventHandler SelectedIndexChangedEventHandler = null;
		public event delegateSelectedIndexChangedEventHandler functionSelectedIndexChangedEventHandler
		{
			add
			{
				SelectedIndexChangedEventHandler += value;
			}
			remove
			{
				SelectedIndexChangedEventHandler -= value;
			}
		}
		/// <summary>
		/// Colour names are used in two ways: server side through Color.FromName, and pasted
		/// verbatim into the generated script as string literals.
		/// </summary>
		protected string _ColorForeGroundMouseOut = "Black";
		protected string _ColorForeGroundMouseOver = "DarkGray";
		protected string _ColorSelectedForeGround = "White";
		protected string _ColorUnSelectedForeGround = "Black";
		protected string _ColorUnSelectedBackGround = "White";
		protected string _ColorSelectedBackGround = "Black";
		protected string _ColorBackGroundTableHeader = "WhiteSmoke";
		protected string _ColorBorderTableHeader = "DarkGray";
		/// <summary>
		/// These switches are read in Page_Load, RegisterHiddenField and ItemDataBound, so they
		/// must be set before Load to affect attributes, script and hidden fields consistently.
		/// </summary>
		protected bool _bAllowSelection = true;
		protected bool _bAllowMultiSelection = true;
		protected bool _bAllowResizing = true;
		/// <summary>
		/// Comma-separated column widths in header-cell order; it round-trips through the hidden
		/// field "&lt;ID&gt;_szColumnsWidth", which the client PreSetWidth reads on window load.
		/// </summary>
		protected string _szColumnsWidth = "";
		protected bool _bAllowTopMostHeader = false;
		
		/// <summary>
		/// When true, ItemDataBound positions the header row absolutely and the generated scroll
		/// handler moves it to the current scroll offset.
		/// </summary>
		public bool bAllowTopMostHeader
		{
			get { return _bAllowTopMostHeader; }
			set { _bAllowTopMostHeader = value; }
		}
		// property to set or get the color of foreground text in mouseover table row
		public string ColorForeGroundMouseOver
		{
			get { return _ColorForeGroundMouseOver; }
			set { _ColorForeGroundMouseOver = value; }
		}
		// property to set or get the color of foreground text in mouseout table row
		public string ColorForeGroundMouseOut
		{
			get { return _ColorForeGroundMouseOut; }
			set { _ColorForeGroundMouseOut = value; }
		}
		// property to set or get the color of unselected row background
		public string ColorUnSelectedBackGround
		{
			get { return _ColorUnSelectedBackGround; }
			set { _ColorUnSelectedBackGround = value; }
		}
		// property to set or get the color of selected row background
		public string ColorSelectedBackGround
		{
			get { return _ColorSelectedBackGround; }
			set { _ColorSelectedBackGround = value; }
		}
		// property to set or get the color of header background
		public string ColorBackGroundTableHeader
		{
			get { return _ColorBackGroundTableHeader; }
			set { _ColorBackGroundTableHeader = value; }
		}
		// property to set or get the color of header border
		public string ColorBorderTableHeader
		{
			get { return _ColorBorderTableHeader; }
			set { _ColorBorderTableHeader = value; }
		}
		// property to set or get the data source of a datagrid
		public object DataSource
		{
			get { return theDataGrid.DataSource; }
			set { theDataGrid.DataSource = value; }
		}
		// property to get the counter of selected datagrid item 
		public int SelectedItemCount
		{
			// Reads the count that UpdateSelection and ClearSelection keep in view state; DataBind
			// must have stored it first, and -1 is returned when selection is off.
			get
			{
				if (_bAllowSelection)
				{
					return (int)ViewState["iSelectionCount"];
				}
				return -1;
			}
		}
		// property to set or get the value to determine to auto generate column or not
		public bool bAutoGenerateColumns
		{
			get { return theDataGrid.AutoGenerateColumns; }
			set { theDataGrid.AutoGenerateColumns = value; }
		}
		// property to set or get the ability to allow selection in a user control which use this user control as base user control
		public bool bAllowSelection
		{
			get { return _bAllowSelection; }
			set { _bAllowSelection = value; }
		}
		// property to set or get the ability to allow multi selection in a user control which use this user control as base user control
		public bool bAllowMultiSelection
		{
			get { return _bAllowMultiSelection; }
			set { _bAllowMultiSelection = value; }
		}
		// property to set or get the ability to allow resizing column
		public bool bAllowResizing
		{
			get { return _bAllowResizing; }
			set { _bAllowResizing = value; }
		}
		// property to set or get the columns width
		public string szColumnsWidth
		{
			get { return _szColumnsWidth; }
			set { _szColumnsWidth = value; }
		}
				
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the ItemDataBound and Load handlers are
		/// attached before the control's Init and Load phases proceed.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.theDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.theDataGrid_ItemDataBound);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		// attach the client script and restore the selection and columns width
		private void Page_Load(object sender, EventArgs e)
		{
			// The hover, mouse-out and click attributes call functions named after this.ID, which
			// OutputClientScript_Function defines later in this method.
			theDataGrid.Attributes.Add("onmouseover", this.ID + "_theDataGrid_OnMouseOver()");
			theDataGrid.Attributes.Add("onmouseout", this.ID + "_theDataGrid_OnMouseOut()");
			if (_bAllowTopMostHeader)
			{
				theDataGrid.Attributes.Add("style", "border-collapse:seperate");
			}
			if (_bAllowSelection)
			{
				theDataGrid.Attributes.Add("onclick", this.ID + "_theDataGrid_OnTableClick()");
			}
			if (_bAllowResizing)
			{
				// With resizing on, the table's width attribute is emptied; the client PreSetWidth
				// then sets the table width to the sum of the column widths.
				theDataGrid.Attributes.Add("width", "");
			}
			// Event-binding blocks are appended before the function block; both end up in
			// szClientScript, which is registered once below.
			OutputClientScript_Event();
			OutputClientScript_Function();
			// Each instance registers under its own key, built from its ID.
			// Page.RegisterClientScriptBlock keeps only the first block registered under a given
			// key.
			this.Page.RegisterClientScriptBlock(this.ID + "_ClientScript", szClientScript);
			// Order matters here: RetrieveSelection loads the stored array, UpdateSelection
			// applies this request's click to it, and only then are the handlers raised with the
			// updated flags.
			if (_bAllowSelection)
			{
				RetrieveSelection();
				UpdateSelection();
				// The default handler is added on every load, so on a postback it always runs
				// alongside any subscriber and recolours rows from the current flags.
				SelectedIndexChangedEventHandler += new delegateSelectedIndexChangedEventHandler(DefaultSelectedIndexChangedEventHandler);
				if (IsPostBack)
				{
					OnSelectedIndexChanged();
				}
			}
			// On a postback the widths posted by the browser replace the field, so
			// RegisterHiddenField in OnPreRender writes them back and the client reapplies them on
			// load.
			if (IsPostBack && _bAllowResizing)
			{
				_szColumnsWidth = Request[this.ID + "_szColumnsWidth"];
			}
		}
		
		/// <summary>
		/// Calls every subscribed handler, the default row colouring included, passing the grid by
		/// reference.
		/// </summary>
		protected void OnSelectedIndexChanged()
		{
			if (SelectedIndexChangedEventHandler != null)
			{
				SelectedIndexChangedEventHandler(ref theDataGrid, arr_bSelection, iMouseClickedRowIndex);
			}
		}
		/// <summary>
		/// Colours each item from its flag: selected rows get the selected background and
		/// foreground colours, all other rows the unselected ones. The array must hold at least one
		/// flag per current grid item.
		/// </summary>
		private void DefaultSelectedIndexChangedEventHandler(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if (arr_bSelection == null)
			{
				return;
			}
			for (int i = 0; i < theDataGrid.Items.Count; i++)
			{
				if (arr_bSelection[i])
				{
					theDataGrid.Items[i].BackColor = System.Drawing.Color.FromName(_ColorSelectedBackGround);
					theDataGrid.Items[i].ForeColor = System.Drawing.Color.FromName(_ColorSelectedForeGround);
				}
				else
				{
					theDataGrid.Items[i].BackColor = System.Drawing.Color.FromName(_ColorUnSelectedBackGround);
					theDataGrid.Items[i].ForeColor = System.Drawing.Color.FromName(_ColorUnSelectedForeGround);
				}
			}
		}		
		// output hidden field to the HTML page which use this user control as base user control
		protected void RegisterHiddenField()
		{
			// Each field name is prefixed with this.ID so several instances can coexist. The Ctrl,
			// Shift and clicked-row fields carry a click to UpdateSelection; the mouse-button,
			// cell-index and mouse-position fields track an in-progress resize on the client.
			if (_bAllowSelection)
			{
				this.Page.RegisterHiddenField(this.ID + "_bCtrl", "false");
				this.Page.RegisterHiddenField(this.ID + "_bShift", "false");
				this.Page.RegisterHiddenField(this.ID + "_iMouseClickedRowIndex", "");
			}
			if (_bAllowResizing)
			{
				this.Page.RegisterHiddenField(this.ID + "_bMouseButtonDown", "");
				this.Page.RegisterHiddenField(this.ID + "_iCellIndex", "");
				this.Page.RegisterHiddenField(this.ID + "_iMousePos", "");
				this.Page.RegisterHiddenField(this.ID + "_szColumnsWidth", _szColumnsWidth);
			}
			if (_bAllowSelection || _bAllowResizing)
			{
				// _bDrag is shared: the mouse-down script sets it to 1 when a resize starts, and
				// the click script ignores any click while it is 1.
				this.Page.RegisterHiddenField(this.ID + "_bDrag", "0");
			}
		}
		// get the first selected datagrid item
		public int GetFirstSelectedItemIndex()
		{
			// Starts a forward scan at item 0. For flags [F,T,F,T] it returns 1, a following
			// GetNextSelectedItemIndex returns 3, and the next call returns -1 and resets the
			// cursor.
			if (!_bAllowSelection)
			{
				iCursor = -1;
				return -1;
			}
			iCursor = 0;
			while (iCursor < theDataGrid.Items.Count)
			{
				if (arr_bSelection[iCursor])
				{
					return iCursor;
				}
				iCursor++;
			}
			iCursor = -1;
			return -1;
		}
		// get the next selected datagrid item
		public int GetNextSelectedItemIndex()
		{
			// Continues from the cursor left by GetFirst or GetLast, or by an earlier GetNext or
			// GetPrevious; once the cursor is -1 this keeps returning -1 until a new scan starts.
			if (iCursor == -1)
			{
				return -1;
			}
			iCursor++;
			while (iCursor < theDataGrid.Items.Count)
			{
				if (arr_bSelection[iCursor])
				{
					return iCursor;
				}
				iCursor++;
			}
			iCursor = -1;
			return -1;
		}
		// get the last selected datagrid item
		public int GetLastSelectedItemIndex()
		{
			// Starts a backward scan at the last item; for flags [T,F,T] it returns 2, then
			// GetPreviousSelectedItemIndex returns 0.
			if (!_bAllowSelection)
			{
				iCursor = -1;
				return -1;
			}
			iCursor = theDataGrid.Items.Count - 1;
			while (iCursor >= 0)
			{
				if (arr_bSelection[iCursor])
				{
					return iCursor;
				}
				iCursor--;
			}
			iCursor = -1;
			return -1;
		}
		// get the previous selected datagrid item
		public int GetPreviousSelectedItemIndex()
		{
			// Mirrors GetNextSelectedItemIndex, moving the shared cursor downward.
			if (iCursor == -1)
			{
				return -1;
			}
			iCursor--;
			while (iCursor >= 0)
			{
				if (arr_bSelection[iCursor])
				{
					return iCursor;
				}
				iCursor--;
			}
			iCursor = -1;
			return -1;
		}
		// determine to indicate whether an datagrid item is selected or not by check the index of datagrid item
		public bool IsSelected(int iIndex)
		{
			// No range check is made, so iIndex must be within the selection array.
			if (!_bAllowSelection)
			{
				return false;
			}
			return arr_bSelection[iIndex];
		}
		// update the selection array to reflect the datagrid items user selected
		protected void UpdateSelection()
		{
			// The clicked-row field is empty unless the client click script filled it, so plain
			// postbacks leave the selection unchanged. An index at or beyond Items.Count sets
			// iMouseClickedRowIndex to -1 and changes nothing.
			if (Request[this.ID + "_iMouseClickedRowIndex"] != null && Request[this.ID + "_iMouseClickedRowIndex"] != "")
			{
				iMouseClickedRowIndex = int.Parse(Request[this.ID + "_iMouseClickedRowIndex"]);
				if (iMouseClickedRowIndex >= theDataGrid.Items.Count)
				{
					iMouseClickedRowIndex = -1;
					return;
				}
				// The client stores event.ctrlKey and event.shiftKey, which become the strings
				// "true" or "false" that bool.Parse accepts.
				bool Ctrl_Key = bool.Parse(Request[this.ID + "_bCtrl"]);
				bool Shift_Key = bool.Parse(Request[this.ID + "_bShift"]);
				// In single-selection mode, a Ctrl-click on the row that is already selected
				// clears it; any other click selects only the clicked row.
				// GetFirstSelectedItemIndex also moves iCursor here.
				if (!_bAllowMultiSelection)
				{
					if (Ctrl_Key && GetFirstSelectedItemIndex() == iMouseClickedRowIndex)
					{
						arr_bSelection[iMouseClickedRowIndex] = false;
						ViewState["iSelectionCount"] = 0;
						ViewState["iLastMouseClickedRowIndex"] = iMouseClickedRowIndex;
						return;
					}
					for (int i = 0; i < theDataGrid.Items.Count; i++)
					{
						arr_bSelection[i] = false;
					}
					arr_bSelection[iMouseClickedRowIndex] = true;
					ViewState["iSelectionCount"] = 1;
					ViewState["iLastMouseClickedRowIndex"] = iMouseClickedRowIndex;
					return;
				}
				// With multi-selection, a plain click selects only the clicked row and makes it
				// the new Shift anchor.
				if (!Shift_Key && !Ctrl_Key)
				{
					for (int i = 0; i < theDataGrid.Items.Count; i++)
					{
						arr_bSelection[i] = false;
					}
					arr_bSelection[iMouseClickedRowIndex] = true;
					ViewState["iSelectionCount"] = 1;
					ViewState["iLastMouseClickedRowIndex"] = iMouseClickedRowIndex;
					return;
				}
				// Shift is checked before Ctrl, so Shift+Ctrl acts as a Shift-click. With anchor 5
				// and a click on 2, rows 2 through 5 are selected, the count becomes 4 and the
				// anchor becomes 2.
				if (Shift_Key)
				{
					int iLastMouseClickedRowIndex = (int)ViewState["iLastMouseClickedRowIndex"];
					int iFirstIndex = (iLastMouseClickedRowIndex < iMouseClickedRowIndex ? iLastMouseClickedRowIndex : iMouseClickedRowIndex);
					int iLastIndex = (iLastMouseClickedRowIndex > iMouseClickedRowIndex ? iLastMouseClickedRowIndex : iMouseClickedRowIndex);
					ViewState["iSelectionCount"] = iLastIndex - iFirstIndex + 1;
					for (int i = 0; i < theDataGrid.Items.Count; i++)
					{
						arr_bSelection[i] = false;
					}
					for (int i = iFirstIndex; i <= iLastIndex; i++)
					{
						arr_bSelection[i] = true;
					}
					ViewState["iLastMouseClickedRowIndex"] = iMouseClickedRowIndex;
					return;
				}
				
				// A Ctrl-click flips the clicked row's flag and adjusts the stored count by one in
				// the matching direction: 3 selected plus a Ctrl-click on an unselected row gives
				// 4.
				if (Ctrl_Key)
				{
					arr_bSelection[iMouseClickedRowIndex] = (arr_bSelection[iMouseClickedRowIndex] ? false : true);
					ViewState["iSelectionCount"] = (arr_bSelection[iMouseClickedRowIndex] ? (int)ViewState["iSelectionCount"] + 1 : (int)ViewState["iSelectionCount"] - 1);	
					ViewState["iLastMouseClickedRowIndex"] = iMouseClickedRowIndex;
				}
			}
		}
		// get the selection array from view state
		protected void RetrieveSelection()
		{
			// Reads the reference stored by DataBind or ClearSelection; the result is null when
			// nothing has been stored yet.
			arr_bSelection = (bool[])ViewState["iSelectionArray"];
		}
		// output client script
		protected void OutputClientScript_Function()
		{
			// All function definitions go into one script element, and only the functions for
			// enabled features are emitted. The set matches the attributes and event blocks that
			// call them.
			szClientScript = szClientScript + "\n<script language = \"Javascript\">\n";

			OutputClientScript_Function_OnMouseOver();
			OutputClientScript_Function_OnMouseOut();
			if (_bAllowTopMostHeader)
			{
				OutputClientScript_Function_OnWindowScroll();
			}
			if (_bAllowSelection)
			{
				OutputClientScript_Function_OnTableClick();
			}
			if (_bAllowResizing)
			{
				OutputClientScript_Function_CalculateTableOffsetX();
				OutputClientScript_Function_OnDocumentMouseDown();
				OutputClientScript_Function_OnDocumentMouseUp();
				OutputClientScript_Function_OnDocumentMouseMove();
				OutputClientScript_Function_OnWindowLoad();
				OutputClientScript_Function_PreSetWidth();
				OutputClientScript_Function_OnWindowUnload();
			}

			szClientScript = szClientScript + "</script>\n";
		}
		/// <summary>
		/// Each block emitted here is a script element with for and event attributes, whose body
		/// runs when that object raises that event and calls the matching ID-prefixed function.
		/// </summary>
		protected void OutputClientScript_Event()
		{
			if (_bAllowTopMostHeader)
			{
				OutputClientScript_Event_OnWindowScroll();
			}
			if (_bAllowResizing)
			{
				OutputClientScript_Event_OnWindowLoad();
				OutputClientScript_Event_OnWindowUnload();
				OutputClientScript_Event_OnDocumentMouseDown();
				OutputClientScript_Event_OnDocumentMouseMove();
				OutputClientScript_Event_OnDocumentMouseUp();
			}
		}
		protected void OutputClientScript_Event_OnWindowUnload()
		{
			szClientScript = szClientScript + "\n<script language = \"Javascript\" for = window event = onunload>\n";
			szClientScript = szClientScript + "\t" + this.ID + "_OnWindowUnload();\n";
			szClientScript = szClientScript + "</script>\n";
		}
		protected void OutputClientScript_Event_OnWindowLoad()
		{
			szClientScript = szClientScript + "\n<script language = \"Javascript\" for = window event = onload>\n";
			szClientScript = szClientScript + "\t" + this.ID + "_OnWindowLoad();\n";
			szClientScript = szClientScript + "</script>\n";
		}
		protected void OutputClientScript_Event_OnDocumentMouseDown()
		{
			szClientScript = szClientScript + "\n<script language = \"Javascript\" for = document event = onmousedown>\n";
			szClientScript = szClientScript + "\t" + this.ID + "_OnDocumentMouseDown();\n";
			szClientScript = szClientScript + "</script>\n";
		}
		protected void OutputClientScript_Event_OnDocumentMouseMove()
		{
			szClientScript = szClientScript + "\n<script language = \"Javascript\" for = document event = onmousemove>\n";
			szClientScript = szClientScript + "\t" + this.ID + "_OnDocumentMouseMove();\n";
			szClientScript = szClientScript + "</script>\n";
		}
		protected void OutputClientScript_Event_OnDocumentMouseUp()
		{
			szClientScript = szClientScript + "\n<script language = \"Javascript\" for = document event = onmouseup>\n";
			szClientScript = szClientScript + "\t" + this.ID + "_OnDocumentMouseUp();\n";
			szClientScript = szClientScript + "</script>\n";
		}
		protected void OutputClientScript_Event_OnWindowScroll()
		{
			szClientScript = szClientScript + "\n<script language = \"Javascript\" for = window event = onscroll>\n";
			szClientScript = szClientScript + "\t" + this.ID + "_OnWindowScroll();\n";
			szClientScript = szClientScript + "</script>\n";
		}
		protected void OutputClientScript_Function_OnWindowUnload()
		{
			szClientScript = szClientScript + "function " + this.ID + "_OnWindowUnload()\n";
			szClientScript = szClientScript + "{\n";
			szClientScript = szClientScript + "}\n";
		}
		/// <summary>
		/// Returns early when the table or its header cells are missing, for example with an empty
		/// grid, and otherwise applies widths through PreSetWidth.
		/// </summary>
		protected void OutputClientScript_Function_OnWindowLoad()
		{
			szClientScript = szClientScript + "function " + this.ID + "_OnWindowLoad()\n";
			szClientScript = szClientScript + "{\n";

szClientScript = szClientScript + "	if(document.all." + this.ID + "_theDataGrid == null || document.all." + this.ID + "_theDataGrid.rows == null || document.all." + this.ID + "_theDataGrid.rows[0].length == 0 || document.all." + this.ID + "_theDataGrid.rows[0].children == null || document.all." + this.ID + "_theDataGrid.rows[0].children.length == 0) return;\n"; 
			
			szClientScript = szClientScript + "		" + this.ID + "_PreSetWidth();\n";
			szClientScript = szClientScript + "}\n";
		}
		/// <summary>
		/// With no saved widths, each header cell gets 20 pixels per character of its text, so
		/// "Name" gets 80. Otherwise the saved list is applied by position, and columns beyond its
		/// length fall back to the text rule. The table width is the sum of all column widths.
		/// Finally the hidden field is rewritten from the actual header widths.
		/// </summary>
		protected void OutputClientScript_Function_PreSetWidth()
		{
			szClientScript = szClientScript + "function " + this.ID + "_PreSetWidth()\n";
			szClientScript = szClientScript + "{\n";
			szClientScript = szClientScript + "	var	oColumns = document.all." + this.ID + "_theDataGrid.rows[0].children;\n";
			szClientScript = szClientScript + "	var	iColumnIndex, iColumnWidth, iTableWidth = 0;\n";
			szClientScript = szClientScript + "	if(document.all." + this.ID + "_szColumnsWidth.value == \"\" || document.all." + this.ID + "_szColumnsWidth.value == null)\n";
			szClientScript = szClientScript + "	{\n";
			szClientScript = szClientScript + "		for(iColumnIndex = 0; iColumnIndex < oColumns.length; iColumnIndex++)\n";
			szClientScript = szClientScript + "		{\n";
			szClientScript = szClientScript + "			iColumnWidth = oColumns[iColumnIndex].innerText.length * 20;\n";
			szClientScript = szClientScript + "			oColumns[iColumnIndex].width = iColumnWidth;\n";
			szClientScript = szClientScript + "			iTableWidth = parseInt(iTableWidth) + parseInt(iColumnWidth);\n";
			szClientScript = szClientScript + "		}\n";
			szClientScript = szClientScript + "	}\n";
			szClientScript = szClientScript + "	else\n";
			szClientScript = szClientScript + "	{\n";
			szClientScript = szClientScript + "		var	arr_szColumnsWidth = new Array();\n";
			szClientScript = szClientScript + "		arr_szColumnsWidth = document.all." + this.ID + "_szColumnsWidth.value.split(\",\");\n";
			szClientScript = szClientScript + "		for(iColumnIndex = 0; iColumnIndex < oColumns.length; iColumnIndex++)\n";
			szClientScript = szClientScript + "		{\n";
			szClientScript = szClientScript + "     if (iColumnIndex<arr_szColumnsWidth.length){";
			szClientScript = szClientScript + "				iColumnWidth = arr_szColumnsWidth[iColumnIndex];\n";
			szClientScript = szClientScript + "				oColumns[iColumnIndex].width = iColumnWidth;\n";
			szClientScript = szClientScript + "				iTableWidth = parseInt(iTableWidth) + parseInt(iColumnWidth);\n";
			szClientScript = szClientScript + "			}";
			szClientScript = szClientScript + "			else";
			szClientScript = szClientScript + "			{\n";
			szClientScript = szClientScript + "				iColumnWidth = oColumns[iColumnIndex].innerText.length * 20;\n";
			szClientScript = szClientScript + "				oColumns[iColumnIndex].width = iColumnWidth;\n";
			szClientScript = szClientScript + "				iTableWidth = parseInt(iTableWidth) + parseInt(iColumnWidth);\n";
			szClientScript = szClientScript + "			}\n";
			szClientScript = szClientScript + "		}\n";
			szClientScript = szClientScript + "	}\n";
			szClientScript = szClientScript + "	document.all." + this.ID + "_theDataGrid.width = iTableWidth;\n";
			szClientScript = szClientScript + "	var	oColumns = document.all." + this.ID + "_theDataGrid.rows[0].children;\n";
			szClientScript = szClientScript + "	document.all." + this.ID + "_szColumnsWidth.value = oColumns[0].width;\n";
			szClientScript = szClientScript + "	var iColumnIndex;\n";
			szClientScript = szClientScript + "	for(iColumnIndex = 1; iColumnIndex < oColumns.length; iColumnIndex++)\n";
			szClientScript = szClientScript + "	{\n";
			szClientScript = szClientScript + "		document.all." + this.ID + "_szColumnsWidth.value += \",\" + oColumns[iColumnIndex].width;\n";
			szClientScript = szClientScript + "	}\n";
			szClientScript = szClientScript + "}\n";
		}
		/// <summary>
		/// Ignores the click that ends a resize drag, clicks on anything but a row or cell, and
		/// clicks on the header row. The data item index is rowIndex - 1 because the header is row
		/// 0, so the third table row gives item 1.
		/// </summary>
		protected void OutputClientScript_Function_OnTableClick()
		{
			szClientScript = szClientScript + "function " + this.ID + "_theDataGrid_OnTableClick()\n";
			szClientScript = szClientScript + "{\n";
			szClientScript = szClientScript + "	if(document.all." + this.ID + "_bDrag.value == 1) return; \n";
			szClientScript = szClientScript + "	if(event.srcElement.tagName != \"TR\" && event.srcElement.tagName != \"TD\") return;\n";
			szClientScript = szClientScript + "	if(event.srcElement.tagName == \"TR\" && event.srcElement.rowIndex == 0) return;\n";
			szClientScript = szClientScript + "	if(event.srcElement.tagName == \"TD\" && event.srcElement.parentElement.rowIndex == 0) return;\n";
			szClientScript = szClientScript + "	if(event.srcElement.tagName == \"TD\")\n";
			szClientScript = szClientScript + "	{\n";
			szClientScript = szClientScript + "		document.all." + this.ID + "_iMouseClickedRowIndex.value = event.srcElement.parentElement.rowIndex - 1;\n";
			szClientScript = szClientScript + "	}\n";
			szClientScript = szClientScript + "	else if(event.srcElement.tagName == \"TR\")\n";
			szClientScript = szClientScript + "	{\n";
			szClientScript = szClientScript + "		document.all." + this.ID + "_iMouseClickedRowIndex.value = event.srcElement.rowIndex - 1;\n";
			szClientScript = szClientScript + "	}\n";
			szClientScript = szClientScript + "	document.all." + this.ID + "_bCtrl.value = window.event.ctrlKey;\n";
			szClientScript = szClientScript + "	document.all." + this.ID + "_bShift.value = window.event.shiftKey;\n";
			// Submits the form through the parent control's ID, so the control's parent must be
			// the form element, rendered with that ID.
			szClientScript = szClientScript + "	" + this.Parent.ID + ".submit();\n";
			szClientScript = szClientScript + "}\n";
		}
		/// <summary>
		/// Recolours the text of the hovered row, whether the event came from the row or from one
		/// of its cells; the header row (rowIndex 0) is skipped.
		/// </summary>
		protected void OutputClientScript_Function_OnMouseOver()
		{
			szClientScript = szClientScript + "function " + this.ID + "_theDataGrid_OnMouseOver()\n";
			szClientScript = szClientScript + "{\n";
			szClientScript = szClientScript + "	if (event.srcElement.tagName == \"TR\")\n";
			szClientScript = szClientScript + "	{\n";
			szClientScript = szClientScript + "		if (event.srcElement.rowIndex != 0)\n";
			szClientScript = szClientScript + "			event.srcElement.style.color = \"" + _ColorForeGroundMouseOver + "\";\n";
			szClientScript = szClientScript + "	}\n";
			szClientScript = szClientScript + "	else if(event.srcElement.tagName == \"TD\")\n";
			szClientScript = szClientScript + "	{\n";
			szClientScript = szClientScript + "		if (event.srcElement.parentElement.rowIndex != 0)\n";
			szClientScript = szClientScript + "			event.srcElement.parentElement.style.color = \"" + _ColorForeGroundMouseOver + "\";\n";
			szClientScript = szClientScript + "	}\n";
			szClientScript = szClientScript + "}\n";
		}
		/// <summary>
		/// Resets every data row. A row whose inline background equals the selected colour name,
		/// compared in lower case, keeps the selected foreground; all others get the mouse-out
		/// colour. This relies on the server writing the colour name as the row's inline
		/// background.
		/// </summary>
		protected void OutputClientScript_Function_OnMouseOut()
		{
			szClientScript = szClientScript + "function " + this.ID + "_theDataGrid_OnMouseOut()\n";
			szClientScript = szClientScript + "{\n";
			szClientScript = szClientScript + "	var i;\n";
			szClientScript = szClientScript + "	for(i = 1; i < " + this.ID + "_theDataGrid.rows.length; i++)\n";
			szClientScript = szClientScript + "	{\n";
			szClientScript = szClientScript + "		if(" + this.ID + "_theDataGrid.rows[i].style.backgroundColor.toLowerCase() == \"" + _ColorSelectedBackGround.ToLower() + "\")\n";
			szClientScript = szClientScript + "		{\n";
			szClientScript = szClientScript + "			" + this.ID + "_theDataGrid.rows[i].style.color = \"" + _ColorSelectedForeGround + "\";\n";
			szClientScript = szClientScript + "		}\n";
			szClientScript = szClientScript + "		else\n";
			szClientScript = szClientScript + "		{\n";
			szClientScript = szClientScript + "			" + this.ID + "_theDataGrid.rows[i].style.color = \"" + _ColorForeGroundMouseOut + "\";\n";
			szClientScript = szClientScript + "		}\n";
			szClientScript = szClientScript + "	}\n";
			szClientScript = szClientScript + "}\n";
		}
		/// <summary>
		/// Keeps the absolutely positioned header row, given its id in ItemDataBound, at the page's
		/// vertical scroll offset.
		/// </summary>
		protected void OutputClientScript_Function_OnWindowScroll()
		{
			szClientScript = szClientScript + "function " + this.ID + "_OnWindowScroll()\n";
			szClientScript = szClientScript + "{\n";
			szClientScript = szClientScript + "	document.all." + this.ID + "_TableHeader.style.posTop = document.body.scrollTop;\n";
			szClientScript = szClientScript + "}\n";
		}
		/// <summary>
		/// A press within 5 pixels of a cell's left edge starts resizing the column to its left, so
		/// pressing at cell 3's edge targets column 2; the first cell has no left neighbour and is
		/// skipped. A press on the table within 5 pixels of its right edge targets the last column.
		/// Any other press clears _bDrag.
		/// </summary>
		protected void OutputClientScript_Function_OnDocumentMouseDown()
		{
			szClientScript = szClientScript + "function " + this.ID + "_OnDocumentMouseDown()\n";
			szClientScript = szClientScript + "{\n";
			szClientScript = szClientScript + "	if(document.all." + this.ID + "_theDataGrid == null) return;\n";
			szClientScript = szClientScript + "	switch(event.srcElement.tagName)\n";
			szClientScript = szClientScript + "		{\n";
			szClientScript = szClientScript + "			case \"TD\":\n";
			szClientScript = szClientScript + "			{\n";
			szClientScript = szClientScript + "				if(event.srcElement.cellIndex == 0)\n";
			szClientScript = szClientScript + "				{\n";
			szClientScript = szClientScript + "					return;\n";
			szClientScript = szClientScript + "				}\n";
			szClientScript = szClientScript + "				if(Math.abs(event.offsetX) <= 5)\n";
			szClientScript = szClientScript + "				{\n";
			szClientScript = szClientScript + "					document.body.style.cursor='col-resize';\n";
			szClientScript = szClientScript + "					document.all." + this.ID + "_bMouseButtonDown.value = 1;\n";
			szClientScript = szClientScript + "					document.all." + this.ID + "_iCellIndex.value = event.srcElement.cellIndex - 1;\n";
			szClientScript = szClientScript + "					document.all." + this.ID + "_bDrag.value = \"1\";\n";
			szClientScript = szClientScript + "				}\n";
			szClientScript = szClientScript + "				else\n";
			szClientScript = szClientScript + "				{\n";
			szClientScript = szClientScript + "					document.all." + this.ID + "_bDrag.value = \"0\";\n";
			szClientScript = szClientScript + "					return;\n";
			szClientScript = szClientScript + "				}\n";
			szClientScript = szClientScript + "				break;\n";
			szClientScript = szClientScript + "			}\n";
			szClientScript = szClientScript + "			case \"TABLE\":\n";
			szClientScript = szClientScript + "			{\n";
			szClientScript = szClientScript + "				var iTableOffsetX = " + this.ID + "_CalculateTableOffsetX();\n";
			szClientScript = szClientScript + "				if(Math.abs(event.offsetX - iTableOffsetX) <= 5)\n";
			szClientScript = szClientScript + "				{\n";
			szClientScript = szClientScript + "					document.body.style.cursor='col-resize';\n";
			szClientScript = szClientScript + "					document.all." + this.ID + "_bMouseButtonDown.value = 1;\n";
			szClientScript = szClientScript + "					document.all." + this.ID + "_iCellIndex.value = document.all." + this.ID + "_theDataGrid.rows[0].children.length - 1;\n";
			szClientScript = szClientScript + "					document.all." + this.ID + "_bDrag.value = \"1\";\n";
			szClientScript = szClientScript + "				}\n";
			szClientScript = szClientScript + "				else\n";
			szClientScript = szClientScript + "				{\n";
			szClientScript = szClientScript + "					document.all." + this.ID + "_bDrag.value = \"0\";\n";
			szClientScript = szClientScript + "					return;\n";
			szClientScript = szClientScript + "				}\n";
			szClientScript = szClientScript + "				break;\n";
			szClientScript = szClientScript + "			}\n";
			szClientScript = szClientScript + "			default:\n";
			szClientScript = szClientScript + "			{\n";
			szClientScript = szClientScript + "				document.all." + this.ID + "_bDrag.value = \"0\";\n";
			szClientScript = szClientScript + "			}\n";
			szClientScript = szClientScript + "		}\n";
			
			// Reached only when a drag starts or the target is neither a cell nor the table; it
			// records the starting x for the delta computed on mouse move.
			szClientScript = szClientScript + "	document.all." + this.ID + "_iMousePos.value = event.x;\n";
			szClientScript = szClientScript + "}\n";
		}
		/// <summary>
		/// Returns the table's right-edge offset used in the 5-pixel tests: width 400 and border 1
		/// give 398.
		/// </summary>
		protected void OutputClientScript_Function_CalculateTableOffsetX()
		{
			szClientScript = szClientScript + "function " + this.ID + "_CalculateTableOffsetX()\n";
			szClientScript = szClientScript + "{\n";
			szClientScript = szClientScript + "	var	oTable;\n";
			szClientScript = szClientScript + "	oTable = document.all." + this.ID + "_theDataGrid;\n";
			szClientScript = szClientScript + "	return oTable.width - oTable.border - 1;\n";
			szClientScript = szClientScript + "}\n";
		}
		/// <summary>
		/// Ends a drag but leaves _bDrag as it is, so the click that follows the release is still
		/// ignored by the click script; the next mouse-down resets it.
		/// </summary>
		protected void OutputClientScript_Function_OnDocumentMouseUp()
		{
			szClientScript = szClientScript + "function " + this.ID + "_OnDocumentMouseUp()\n";
			szClientScript = szClientScript + "{\n";
			szClientScript = szClientScript + "	document.all." + this.ID + "_bMouseButtonDown.value = 0;\n";
			szClientScript = szClientScript + "	document.all." + this.ID + "_iCellIndex.value = \"\";\n";
			szClientScript = szClientScript + "	document.body.style.cursor='default';\n";
			szClientScript = szClientScript + "}\n";
		}
		/// <summary>
		/// Without a drag in progress it only switches the cursor as hover feedback near a
		/// resizable edge. During a drag the mouse movement since the last event is added to both
		/// the target column and the table, so other columns keep their width: column 100 and table
		/// 400 moved +15 become 115 and 415. A step that would take either width below 1 is
		/// dropped, and the widths field is rewritten after each step.
		/// </summary>
		protected void OutputClientScript_Function_OnDocumentMouseMove()
		{
			szClientScript = szClientScript + "function " + this.ID + "_OnDocumentMouseMove()\n";
			szClientScript = szClientScript + "{\n";
			szClientScript = szClientScript + "	if(document.all." + this.ID + "_theDataGrid == null) return;\n";
			szClientScript = szClientScript + "	var iTableOffsetX = " + this.ID + "_CalculateTableOffsetX();\n";
			szClientScript = szClientScript + "	if(document.all." + this.ID + "_bMouseButtonDown.value == 0)\n";
			szClientScript = szClientScript + "	{\n";
			szClientScript = szClientScript + "		if(event.srcElement.tagName == \"TD\" && event.srcElement.cellIndex != 0 && Math.abs(event.offsetX) <= 5)\n";
			szClientScript = szClientScript + "		{\n";
			szClientScript = szClientScript + "			document.body.style.cursor='col-resize';\n";
			szClientScript = szClientScript + "		}\n";
			szClientScript = szClientScript + "		else if(event.srcElement.tagName == \"TABLE\" && Math.abs(event.offsetX - iTableOffsetX) <= 5)\n";
			szClientScript = szClientScript + "		{\n";
			szClientScript = szClientScript + "			document.body.style.cursor='col-resize';\n";
			szClientScript = szClientScript + "		}\n";
			szClientScript = szClientScript + "		else\n";
			szClientScript = szClientScript + "		{\n";
			szClientScript = szClientScript + "			document.body.style.cursor='default';\n";
			szClientScript = szClientScript + "			return;\n";
			szClientScript = szClientScript + "		}\n";
			szClientScript = szClientScript + "		return;\n";
			szClientScript = szClientScript + "	}\n";
			szClientScript = szClientScript + "	var oCellIndex;\n";
			szClientScript = szClientScript + "	oCellIndex = document.all." + this.ID + "_iCellIndex;\n";
			szClientScript = szClientScript + "	if(oCellIndex.value == \"\" || oCellIndex.value == null)\n";
			szClientScript = szClientScript + "	{\n";
			szClientScript = szClientScript + "		return;\n";
			szClientScript = szClientScript + "	}\n";
			szClientScript = szClientScript + "	var oTable, oTargetTD;\n";
			szClientScript = szClientScript + "	var oMousePos, iDelta;\n";
			szClientScript = szClientScript + "	oTable = document.all." + this.ID + "_theDataGrid;\n";
			szClientScript = szClientScript + "	oTargetTD = oTable.rows[0].children[oCellIndex.value];\n";
			szClientScript = szClientScript + "	oMousePos = document.all." + this.ID + "_iMousePos;\n";
			szClientScript = szClientScript + "	iDelta = event.x - oMousePos.value;\n";
			szClientScript = szClientScript + "	if(parseInt(oTargetTD.width) + parseInt(iDelta) < 1 || parseInt(oTable.width) + parseInt(iDelta) < 1)\n";
			szClientScript = szClientScript + "	{\n";
			szClientScript = szClientScript + "		return;\n";
			szClientScript = szClientScript + "	}\n";
			szClientScript = szClientScript + "	oTable.width = parseInt(oTable.width) + parseInt(iDelta);\n";
			szClientScript = szClientScript + "	oTargetTD.width = parseInt(oTargetTD.width) + parseInt(iDelta);\n";
			szClientScript = szClientScript + "	oMousePos.value = event.x;\n";
			szClientScript = szClientScript + "	var	oColumns = document.all." + this.ID + "_theDataGrid.rows[0].children;\n";
			szClientScript = szClientScript + "	document.all." + this.ID + "_szColumnsWidth.value = oColumns[0].width;\n";
			szClientScript = szClientScript + "	var iColumnIndex;\n";
			szClientScript = szClientScript + "	for(iColumnIndex = 1; iColumnIndex < oColumns.length; iColumnIndex++)\n";
			szClientScript = szClientScript + "	{\n";
			szClientScript = szClientScript + "		document.all." + this.ID + "_szColumnsWidth.value += \",\" + oColumns[iColumnIndex].width;\n";
			szClientScript = szClientScript + "	}\n";
			szClientScript = szClientScript + "}\n";
		}
		// to colorize the header of datagrid and something else
		protected virtual void theDataGrid_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// The header row gets the configured background and border colours, and with the
			// pinned header also an id and absolute position used by the scroll script. Its cells
			// stop wrapping and, with resizing on, get sequential ids and an empty width.
			switch (e.Item.ItemType)
			{
				case ListItemType.Header:
					e.Item.Attributes.Add("bgcolor", _ColorBackGroundTableHeader);
					e.Item.Attributes.Add("bordercolor", _ColorBorderTableHeader);
					if (_bAllowTopMostHeader)
					{
						e.Item.Attributes.Add("id", this.ID + "_TableHeader");
						e.Item.Attributes.Add("style", "POSITION: absolute; Top:0px; border");
					}
					int i = 0;
					foreach (TableCell tableCell in e.Item.Cells)
					{
						tableCell.Wrap = false;
						if (_bAllowResizing)
						{
							tableCell.Attributes.Add("id", this.ID + "_theDataGrid_Cell_" + i.ToString());
							i++;
							tableCell.Attributes.Add("width", "");
						}
					}
					break;
			}
			// This loop runs for every item type, the header included; cells that already contain
			// controls, such as template or button columns, are left as they are.
			foreach (TableCell tableCell in e.Item.Cells)
			{
				if (tableCell.Controls.Count > 0)
				{
					continue;
				}
				// The tooltip keeps the cell's original text before the text is replaced with the
				// input markup below.
				tableCell.ToolTip = tableCell.Text;
				// Each cell's text becomes a read-only text input. The text is decoded and then
				// re-encoded so that already-encoded text such as "&amp;" appears once, as "&".
				tableCell.Text = "<INPUT  style=\"WIDTH:100%;CURSOR:default;BACKGROUND-COLOR:transparent;FONT-SIZE:9pt;BORDER:none\" type=\"text\" value=\"" + HttpUtility.HtmlEncode(HttpUtility.HtmlDecode(tableCell.Text)) + "\" readOnly>";
			}
		}
		// to allow databinding action by nested user control
		public override void DataBind()
		{
			// The grid is bound before the selection array is sized, so Items.Count reflects the
			// new data. On the first bind a cleared array, count 0 and anchor 0 are stored. When
			// an array already exists in view state it is reused as is, keeping the length it was
			// created with.
			base.DataBind();
			theDataGrid.DataBind();
			if (_bAllowSelection)
			{ 
				if (ViewState["iSelectionArray"] == null)
				{
					arr_bSelection = new bool[theDataGrid.Items.Count];
					for (int i = 0; i < theDataGrid.Items.Count; i++)
					{
						arr_bSelection[i] = false;
					}
					ViewState.Add("iSelectionArray", arr_bSelection);
					ViewState.Add("iSelectionCount", 0);
					ViewState.Add("iLastMouseClickedRowIndex", 0);
				}
				else
				{
					RetrieveSelection();
				}
			}
		}
		// clear the datagrid items that have been selected
		public void ClearSelection()
		{
			// ClearSelection stores the cleared array, a count of 0 and a Shift anchor of 0 in
			// view state.
			if (!_bAllowSelection)
			{
				// The selection array must already be loaded, by DataBind or by Page_Load, before
				// the loop below clears it.
				return;
			}
			for (int i = 0; i < theDataGrid.Items.Count; i++)
			{ 
				arr_bSelection[i] = false;
			}
			ViewState.Remove("theDataGrid");
			ViewState["iSelectionCount"] = 0;
			ViewState["iSelectionArray"] = arr_bSelection;
			ViewState["iLastMouseClickedRowIndex"] = 0;
		}
		// to execute logic before rendering the webpage
		protected override void OnPreRender(EventArgs e)
		{
			// Hidden fields are registered this late so values changed during load and postback
			// events, such as _szColumnsWidth, are the ones written to the page.
			base.OnPreRender(e);
			RegisterHiddenField();
		}

		/// <summary>
		/// Does nothing when resizing is off. Otherwise it takes the widths posted in this request,
		/// stores them in the field and passes them to any SaveColumnsWidth subscribers.
		/// </summary>
		public void SaveColumnsWidth()
		{
			if (!_bAllowResizing)
			{
				return;
			}
			_szColumnsWidth = Request[this.ID + "_szColumnsWidth"];
			if (SaveColumnsWidthHandler != null)
			{
				SaveColumnsWidthHandler(_szColumnsWidth);
			}
		}
	}


}
