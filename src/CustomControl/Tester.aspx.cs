namespace brametra.CustomControl
{
	using System;
	using System.Drawing;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
    using System.ComponentModel;

	/// <summary>
	///		Summary description for Tester.
	/// </summary>
	public class Tester : System.Web.UI.Page
	{
    /// <summary>
    /// Shared database helper; its theDataSet holds the result of the last select run through it.
    /// </summary>
    protected  DatabaseCenter_Brametra theDBCenter = new DatabaseCenter_Brametra();
    protected DataGridPro theDataGridPro;

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.Tester_Init);
        }
		#endregion
        private void Page_Load(object sender, System.EventArgs e)
        {
			string s =SystemColors.Info.Name ;
            // Put user code to initialize the page here
            if(!IsPostBack)
            {
                // Load and bind only on the first request; on postbacks the grid keeps its rows
                // through view state.
                this.theDBCenter.ExecuteSelectCommand("SELECT * FROM 物料档案_基本档案","Table_Test");

				theDataGridPro.DataSource = theDBCenter.theDataSet.Tables[0].DefaultView; 
				theDataGridPro.DataBind();
            }

			if (!IsPostBack)
			{

			}
        }

        private void Button1_Click(object sender, System.EventArgs e)
        {
        }

		private void Tester_Init(object sender, EventArgs e)
		{
			// Set in Init so the column setting and the double-click handler are in place before
			// the grid loads and raises events.
			theDataGridPro.bAutoGenerateColumns =true;
			theDataGridPro.OnDblClick +=new DataGridPro.dlgtDblClickEventHandler(Alert);		
		}

		/// <summary>
		/// Shows only the row index i in a browser alert; j and the grid are not used.
		/// </summary>
		private void Alert(ref System.Web.UI.WebControls.DataGrid datagrid,int i,int j)
		{
			string strSript="window.alert(";
			strSript=strSript +"'"+i.ToString()+"'";
			strSript=strSript+")";
			JSUtil.ExecuteBlock(this,strSript);
		}
	}//Class Test
}//namespace
