/*
 * Cell template that puts a TextBox in each DataGrid row, bound to one column and configured by
 * the chosen constructor: ID, style, background color, maximum length, read-only and change
 * notification. Editable boxes call client functions on right-click, double-click and, when
 * requested, on change. These functions write the cell's column and row into hidden fields and
 * submit the form. Each box's PreRender registers those fields and the script, and DateTime values
 * are displayed shortened.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra.CommonUtility.BelvodexClass
{
	/// <summary>
	/// 程序自定义的模板文本框列类。
	/// </summary>
	public class CTemplateTextboxColumn : ITemplate
	{
		public TextBox txtBox;
		private string _sColName;
		private string _sStyle;
		/// <summary>
		/// ID and background color stay null unless a constructor sets them; null or empty means no
		/// ID and a transparent background.
		/// </summary>
		private string _sID=null;
		private string _sBackColr=null;
		public CTemplateTextboxColumn(string Name)
		{
			_sColName=Name;
		}

		/// <summary>
		///  模板文本框列类的构造方法。
		/// </summary>
		/// <param name="Name">栏位名称</param>
		/// <param name="MaxLength">最大字符数</param>
		public CTemplateTextboxColumn(string Name,int MaxLength)
		{
			_sColName=Name;
			_iMaxLength=MaxLength;
		}
		/// <summary>
		///  模板文本框列类的构造方法。
		/// </summary>
		/// <param name="Name">栏位名称</param>
		/// <param name="ReadOnly">是否只读</param>
		public CTemplateTextboxColumn(string Name,bool ReadOnly)
		{
			_sColName=Name;
			_bReadOnly=ReadOnly;
		}

		public CTemplateTextboxColumn(string Name,string sBackColor,bool TextChange,bool ReadOnly)
		{
			_sColName=Name;
			_bReadOnly=ReadOnly;
			_bTextChange=TextChange;
			_sBackColr=sBackColor;
		}
		/// <summary>
		/// 模板文本框列类的构造方法。
		/// </summary>
		/// <param name="Name">栏位名称</param>
		/// <param name="TextChange">TextBox中内容是否改变</param>
		/// <param name="ReadOnly">是否只读</param>
		public CTemplateTextboxColumn(string Name,bool TextChange,bool ReadOnly)
		{
			_sColName=Name;
			_bReadOnly=ReadOnly;
			_bTextChange=TextChange;
		}
		/// <summary>
		/// Both string-only overloads take the second string as the control ID, while the overload
		/// ending in a Boolean takes it as a color name.
		/// </summary>
		public CTemplateTextboxColumn(string Name,string sID)
		{
			_sColName=Name;
			_sID=sID;
		}
		public CTemplateTextboxColumn(string Name,string sID,string sBackColor)
		{
			_sColName=Name;
			_sID=sID;
			_sBackColr=sBackColor;
		}
		public CTemplateTextboxColumn(string Name,string sBackColor,bool ReadOnly)
		{
			_sColName=Name;
			_bReadOnly=ReadOnly;
			_sBackColr=sBackColor;
		}
		/// <summary>
		/// 指示本文本框是否有文本值变化的功能
		/// </summary>
		private bool _bTextChange=false;
		/// <summary>
		/// Field initializers run before any constructor body, so these defaults hold wherever they
		/// are declared; -1 marks that no length was given.
		/// </summary>
		private int _iMaxLength=-1;

		/// <summary>
		/// 是否只读
		/// </summary>
		private bool _bReadOnly=false;
		
		/// <summary>
		/// 模板列构造方法。
		/// </summary>
		/// <param name="Name">栏位名称</param>
		/// <param name="TextChange">文本值是否可变化</param>
		/// <param name="ReadOnly">是否只读</param>
		/// <param name="Style">文本框的样式</param>
		public CTemplateTextboxColumn(string Name,bool TextChange,bool ReadOnly,string Style)
		{
			_sColName=Name;
			_bReadOnly=ReadOnly;
			_bTextChange=TextChange;
			// A null or blank style is ignored, so InstantiateIn falls back to the built-in
			// borderless style.
			if(Style!=null && Style.Trim()!="")
			{
				_sStyle=Style;	
			}
		}
		public void InstantiateIn(Control container)
		{
			txtBox = new TextBox();
			if(_sID!=null && _sID!="")
			{
				txtBox.ID=_sID;
			}
			if(_sStyle!=null)
			{
				txtBox.Attributes.Add("style",_sStyle);
			}
			else
			{
				txtBox.Attributes.Add("style","PADDING-RIGHT: 0px; PADDING-LEFT: 0px; Z-INDEX: 103; PADDING-BOTTOM: 0px;  BORDER-TOP-STYLE: none; PADDING-TOP: 0px; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; POSITION: static; width=100%;height=100%;BORDER-BOTTOM-STYLE: none");
			}
			txtBox.BorderStyle=BorderStyle.None;
			txtBox.BorderColor=Color.AntiqueWhite;
			txtBox.BackColor=Color.Transparent;		
				
			txtBox.ReadOnly=_bReadOnly;
			// A non-empty name such as "LightYellow" is resolved with Color.FromName; otherwise
			// the background stays transparent.
			txtBox.BackColor = _sBackColr!=null && _sBackColr !=""? System.Drawing.Color.FromName(_sBackColr) :System.Drawing.Color.Transparent;
			// TextBox treats MaxLength 0 as no limit, so the -1 default maps to 0, while a
			// constructor value such as 20 passes through unchanged.
			txtBox.MaxLength = _iMaxLength==-1 ? 0 : _iMaxLength;

			// Read-only boxes get no client handlers, so they never post back from clicks or
			// changes.
			if(!_bReadOnly)
			{
				// Suppressing the context menu lets a right-click reach the onmousedown handler
				// without the browser menu opening.
				txtBox.Attributes.Add("oncontextmenu","return false");
				txtBox.Attributes.Add("onmousedown","txtTemplateMouseRightClick();");
				txtBox.Attributes.Add("ondblclick","txtTemplateMouseDblClick();");

			
			if(_bTextChange)
				{
					txtBox.Attributes.Add("onchange","txtTemplateOnChange();");
				}
			}
			txtBox.DataBinding+=new EventHandler(OnDataBinding);
			txtBox.PreRender+=new EventHandler(OnTemplateMouseRightClicking);
			container.Controls.Add(txtBox);
		}
				
		/// <summary>
		/// 模板列的成员事件的处理过程，实现将epage数据库中的数据绑定到相应的控件上的功能
		/// </summary>
		public void OnDataBinding(object sender, EventArgs e)
		{
			TextBox t=(TextBox)sender;
			DataGridItem container=(DataGridItem) t.NamingContainer;	
			//获得某一单元格的值		
			t.Text =Convert.ToString(((DataRowView) container.DataItem)[_sColName]);
			// Only values whose runtime type is DateTime are reformatted: the text is parsed back
			// and shortened in the current culture. A DBNull cell converts to empty text, which is
			// kept.
			if(((DataRowView) container.DataItem)[_sColName].GetType()==Type.GetType("System.DateTime") &&t.Text!="")
			  t.Text=		 Convert.ToDateTime(t.Text).ToShortDateString();
			t.ToolTip=t.Text;
		}		
		
		/// <summary>
		/// 模板列事件注册的方法,实现由Mouse 右键单击和双击来触发页面回传的机制，注意此方法中不包括TextChange事件
		/// </summary>
		// The column posted is 1-based (the cell index plus one): the pages (item03, create03) read the
		// cell at the posted column minus one.
		public void OnTemplateMouseRightClicking(object sender,EventArgs e)
		{
			txtBox.Page.RegisterHiddenField("iHiddenMouseDblClickedRowIndex","");  
			txtBox.Page.RegisterHiddenField("iHiddenMouseDblClickedColumnIndex","");  
			txtBox.Page.RegisterHiddenField("iHiddenTextChangeRowIndex","");  
			txtBox.Page.RegisterHiddenField("iHiddenTextChangeColumnIndex","");  
			// The script is registered under the key "_print", so one copy serves every row;
			// rowIndex minus one discounts the table's first row.
			string js="<script language=javascript> \n<!--\n";
			js+="function txtTemplateMouseRightClick()\n";
			js+="{\n";
			// In this event model button 2 is the right button, so plain left clicks do not post
			// back.
			js+="\tif(event.button==2)\n";
			js+="  \t{\n";
			js+="\t\t\tvar ColumnIndex= event.srcElement.parentElement.cellIndex+1 ;\n";
			js+="\t\t\tvar RowIndex = event.srcElement.parentElement.parentElement.rowIndex-1;\n";
			js+="          document.all.iHiddenMouseDblClickedColumnIndex.value=ColumnIndex;\n";
			js+="          document.all.iHiddenMouseDblClickedRowIndex.value=RowIndex;\n";
			js+="\t\t\tdocument.forms[0].submit(); \n";
			js+="\t\t}\n";
			js+="}\n";
			
			// Double-click reports through the same two hidden fields as right-click, while a text
			// change uses its own pair.
			js+="function txtTemplateMouseDblClick()\n";
			js+="{\n";
			js+="\t ";
			js+="  \t{\n";
			js+="\t\t\tvar ColumnIndex= event.srcElement.parentElement.cellIndex+1 ;\n";
			js+="\t\t\tvar RowIndex = event.srcElement.parentElement.parentElement.rowIndex-1;\n";
			js+="          document.all.iHiddenMouseDblClickedColumnIndex.value=ColumnIndex;\n";
			js+="          document.all.iHiddenMouseDblClickedRowIndex.value=RowIndex;\n";
			js+="\t\t\tdocument.forms[0].submit(); \n";
			js+="\t\t}\n";
			js+="}\n";
			js+="function txtTemplateOnChange()\n";
			js+="{\n";
			js+="\t ";
			js+="  \t{\n";
			js+="\t\t\tvar ColumnIndex= event.srcElement.parentElement.cellIndex+1 ;\n";
			js+="\t\t\tvar RowIndex = event.srcElement.parentElement.parentElement.rowIndex-1;\n";
			js+="          document.all.iHiddenTextChangeColumnIndex.value=ColumnIndex;\n";
			js+="          document.all.iHiddenTextChangeRowIndex.value=RowIndex;\n";
			js+="\t\t\tdocument.forms[0].submit(); \n";
			js+="\t\t}\n";
			js+="}\n";
			js+="//-->\n</script>\n";
			txtBox.Page.RegisterStartupScript("_print",js);
		}
	}
}
