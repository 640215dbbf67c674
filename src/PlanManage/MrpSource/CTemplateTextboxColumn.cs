/*
 * Builds one borderless TextBox per DataGrid row for a template column, fills it from a named
 * field of the row's DataRowView, and wires client events that post the position of the clicked or
 * changed cell back to the server. The constructors only record settings. InstantiateIn runs per
 * row and creates the box, OnDataBinding copies the field value into it, and the PreRender handler
 * registers the hidden fields and the client script those events call. The public txtBox field is
 * shared state that every InstantiateIn call overwrites.
 */
namespace brametra.PlanManage.MrpSource
{
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
	using System.Drawing;
    
    public class CTemplateTextboxColumn : ITemplate
    {
        /// <summary>
        /// One template instance serves every row, so this holds only the most recently created
        /// box; the PreRender handler reaches the Page through it.
        /// </summary>
        public TextBox txtBox; // used to access the TextBox instance after the template is instantiated.
        private string _sColName; // The column that this item is bound to.
        private string _sID = null;
        private string _sBackColr = null;
        /// <summary>
        /// -1 means no limit was given; InstantiateIn maps it to MaxLength 0, which a TextBox
        /// treats as unlimited.
        /// </summary>
        private int    _iMaxLength=-1;
        private bool   _bReadOnly =false;
        private bool   _bTextChange =false;

        /// <summary>
        /// Each overload sets the bound column name plus some options; options not passed keep the
        /// defaults above: no ID, no back color, no length limit, editable and no change postback.
        /// </summary>
        public CTemplateTextboxColumn(string Name) 
        {
            _sColName = Name;
        }
        public CTemplateTextboxColumn(string Name,int MaxLength) 
        {
            _sColName = Name;
            _iMaxLength=MaxLength;
        }
        public CTemplateTextboxColumn(string Name,bool ReadOnly) 
        {
            _sColName = Name;
            _bReadOnly =ReadOnly;
        }
        public CTemplateTextboxColumn(string Name,string sBackColor,bool TextChange,bool ReadOnly) 
        {
            _sColName = Name;
            _bReadOnly =ReadOnly;
            _bTextChange=TextChange;
            _sBackColr = sBackColor;
        }
        public CTemplateTextboxColumn(string Name,bool TextChange,bool ReadOnly) 
        {
            _sColName = Name;
            _bReadOnly =ReadOnly;
            _bTextChange =TextChange;
        }
        public CTemplateTextboxColumn(string Name,string sID) 
        {
            _sColName = Name;
            _sID = sID;
        }
        public CTemplateTextboxColumn(string Name,string sID,string sBackColor) 
        {
            _sColName = Name;
            _sID = sID;
            _sBackColr = sBackColor;
        }
        public CTemplateTextboxColumn(string Name,string sBackColor,bool ReadOnly) 
        {
            _sColName = Name;
            _bReadOnly =ReadOnly;
            _sBackColr = sBackColor;
        }
        
        public void InstantiateIn(System.Web.UI.Control container)
        {
            txtBox = new TextBox();
            // A fixed ID is set only when a non-empty one was given; otherwise ASP.NET generates
            // one inside each row's naming container.
            if(_sID!=null && _sID!="")
            {
                txtBox.ID=_sID;
            }
            txtBox.Attributes.Add("style","PADDING-RIGHT: 0px; PADDING-LEFT: 0px; Z-INDEX: 103; PADDING-BOTTOM: 0px; MARGIN: -1px; BORDER-TOP-STYLE: none; PADDING-TOP: 0px; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; POSITION: static; width=100%;height=100%;BORDER-BOTTOM-STYLE: none");
            txtBox.BorderStyle = BorderStyle.None;
            txtBox.BorderColor=Color.AntiqueWhite;
            txtBox.BackColor = Color.Transparent;
            txtBox.ReadOnly =_bReadOnly;
            // A name such as "LightYellow" goes through Color.FromName, while null or empty falls
            // back to Transparent, so this line decides the color set two lines up.
            txtBox.BackColor =(_sBackColr!=null && _sBackColr!="")? Color.FromName(_sBackColr):Color.Transparent;
            txtBox.MaxLength=(_iMaxLength==-1)?0:_iMaxLength;

            // Read-only boxes get no client handlers, so they never post back on a click or an
            // edit.
            if(!_bReadOnly)
            {
                // Suppressing the browser context menu leaves the right-click to the onmousedown
                // handler, which submits the form.
                txtBox.Attributes.Add("oncontextmenu","return false");
                txtBox.Attributes.Add("onmousedown","txtTemplateMouseRightClick();");
                txtBox.Attributes.Add("ondblclick","txtTemplateMouseDblClick();");
                if(_bTextChange)
                {
                    txtBox.Attributes.Add("onchange","txtTemplateOnChange();");
                }
            }

            // When the Data Binding happens on the TextBox instance, the 
            // OnDataBinding() method gets called.
            txtBox.DataBinding += new EventHandler(this.OnDataBinding);
            // Script registration waits for PreRender, when txtBox.Page is available; the fixed
            // key "_print" makes the script appear once, although every row's box raises this
            // event.
            txtBox.PreRender   +=new EventHandler(this.OnTemplateMouseRightClicking);
            // add the TextBox to the container.
            container.Controls.Add(txtBox);
        }
        // In the Data Binding event, we extract the Data Item instance for
        // this container by casting the sender property. We can get a reference
        // to the containing DataGridItem by accessing the NamingContainer property
        // of the current Control (the TextBox).
        // Since the data item is a DataRowView, we have to cast it to get
        // the value of Item[_sColName] for this instance of the DataGrid.
        public void OnDataBinding(object sender, EventArgs e)
        {
            // Precondition: the template sits in a DataGrid bound to a DataView or DataTable, so
            // the naming container is a DataGridItem and its DataItem a DataRowView; any other
            // source throws InvalidCastException here.
            TextBox txtbox = (TextBox)sender;
            DataGridItem container = (DataGridItem)((Control)txtbox).NamingContainer;
            txtbox.Text = Convert.ToString(((DataRowView)container.DataItem)[_sColName]);
            // Only DateTime fields are reformatted, and a DBNull field has already become empty
            // text and is skipped; a date-and-time value is parsed back and shortened to the
            // server's short date pattern.
            if (((DataRowView)container.DataItem)[_sColName].GetType()==Type.GetType("System.DateTime")&&txtbox.Text!="")
            {
                txtbox.Text =Convert.ToDateTime(txtbox.Text).ToShortDateString();
            }
            // The tooltip repeats the full text, so a value wider than the cell can still be read.
            txtbox.ToolTip = txtbox.Text;
        }

        //右键双击，单击事件处理
        // The column posted is 1-based (the cell index plus one): input02 reads the cell at the
        // posted column minus one.
        public void OnTemplateMouseRightClicking(object sender, EventArgs e)
        {
            // These four hidden inputs carry the position that the client functions below fill in
            // before submitting; they start empty on every render.
            this.txtBox.Page.RegisterHiddenField("iHiddenMouseDblClickedRowIndex","");
            this.txtBox.Page.RegisterHiddenField("iHiddenMouseDblClickedColumnIndex","");
            this.txtBox.Page.RegisterHiddenField("iHiddenTextChangeRowIndex","");
            this.txtBox.Page.RegisterHiddenField("iHiddenTextChangeColumnIndex","");
            string strScript =  "<script language=javascript> \n<!--\n";
            strScript +=        "function txtTemplateMouseRightClick()\n";
            strScript +=        "{\n";
            strScript +=        "\tif(event.button==2)\n";
            strScript +=        "  \t{\n";
            // A box in cell index 2 of table row index 2 posts column 3 (2 plus one) and row 1 (2
            // minus one).
            strScript +=        "\t\t\tvar ColumnIndex= event.srcElement.parentElement.cellIndex+1 ;\n";
            strScript +=        "\t\t\tvar RowIndex = event.srcElement.parentElement.parentElement.rowIndex-1;\n";
            strScript +=        "          document.all.iHiddenMouseDblClickedColumnIndex.value=ColumnIndex;\n";
            strScript +=        "          document.all.iHiddenMouseDblClickedRowIndex.value=RowIndex;\n";
            strScript +=        "\t\t\tdocument.forms[0].submit(); \n";
            strScript +=        "\t\t}\n";
            strScript +=        "}\n";
            // Unlike the right-click function, this one tests no button: any double-click posts
            // the position and submits.
            strScript +=        "function txtTemplateMouseDblClick()\n";
            strScript +=        "{\n";
            strScript +=        "\t ";
            strScript +=        "  \t{\n";
            strScript +=        "\t\t\tvar ColumnIndex= event.srcElement.parentElement.cellIndex+1 ;\n";
            strScript +=        "\t\t\tvar RowIndex = event.srcElement.parentElement.parentElement.rowIndex-1;\n";
            strScript +=        "          document.all.iHiddenMouseDblClickedColumnIndex.value=ColumnIndex;\n";
            strScript +=        "          document.all.iHiddenMouseDblClickedRowIndex.value=RowIndex;\n";
            strScript +=        "\t\t\tdocument.forms[0].submit(); \n";
            strScript +=        "\t\t}\n";
            strScript +=        "}\n";
            // Writes to the separate text-change fields, so the server can tell an edit from a
            // click.
            strScript +=        "function txtTemplateOnChange()\n";
            strScript +=        "{\n";
            strScript +=        "\t ";
            strScript +=        "  \t{\n";
            strScript +=        "\t\t\tvar ColumnIndex= event.srcElement.parentElement.cellIndex+1 ;\n";
            strScript +=        "\t\t\tvar RowIndex = event.srcElement.parentElement.parentElement.rowIndex-1;\n";
            strScript +=        "          document.all.iHiddenTextChangeColumnIndex.value=ColumnIndex;\n";
            strScript +=        "          document.all.iHiddenTextChangeRowIndex.value=RowIndex;\n";
            strScript +=        "\t\t\tdocument.forms[0].submit(); \n";
            strScript +=        "\t\t}\n";
            strScript +=        "}\n";
            strScript +=        "//-->\n</script>\n";
            this.txtBox.Page.RegisterStartupScript("_print" ,strScript);
            
        }
    }
}
