/*
 * Shows, in a grid, the rows of the process-route table whose material number equals
 * Session["MyTechQueryArgs"], and publishes the selected row's key to sibling frames.
 * bomtech_d_Init runs during Init: on the first request it resets the session keys that describe
 * columns, and on every request it builds one bound column per name in Session["ShowFields"].
 * Page_Load then loads rows on the first request and carries out any one-shot command left in
 * Session["Event"] by other pages, such as the filter dialog. Selecting a row stores the key-field
 * cell in Session["DataGridSelection"] and resubmits three sibling frames so they reread it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using brametra.CustomControl;
using System.Security.Cryptography;

namespace brametra.ProductData.BillOfMaterials
{
  public class bomtech_d : System.Web.UI.Page
    {
     /// <summary>
     /// Custom grid wrapper; theDataGrid is the inner DataGrid whose Items and Columns are read and
     /// changed here.
     /// </summary>
     protected brametra.CustomControl.DataGridPro DataGridPro1;

     /// <summary>
     /// One connection per page instance; ShowFilterResult opens and closes it itself, while
     /// SqlDataAdapter.Fill opens and closes it when it is closed.
     /// </summary>
     private SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
     /// <summary>
     /// Binds a forward-only reader, so the caller must keep the reader open until this returns and
     /// close it afterwards.
     /// </summary>
     private void ShowDataGrid(SqlDataReader dreader)
          {
           DataGridPro1.DataSource=dreader;
           DataGridPro1.DataBind();
          }
     /// <summary>
     /// Requeries the database and rebinds all rows for the given material number, unlike the
     /// parameterless ShowAll, which only unhides rows already in the grid.
     /// </summary>
     private void ShowAll(string strs)
          {
           SqlDataAdapter sqlDataAdapter1=new SqlDataAdapter("select *  from 工艺路线_工艺文件 where 物料编号=@MaterielNumber ",sqlConnection1);
           sqlDataAdapter1.SelectCommand.Parameters.AddWithValue("@MaterielNumber",strs);
           DataSet dteXYL=new DataSet();
           sqlDataAdapter1.Fill(dteXYL);
           DataView dv=new DataView(dteXYL.Tables[0]);

           DataGridPro1.DataSource=dv;
           DataGridPro1.DataBind();
          }

     /// <summary>
     /// Wired to the grid in bomtech_d_Init; after an empty selection the three frames are
     /// resubmitted without a selection key, so they can clear what they show.
     /// </summary>
     private void DataGridPro1_OnSelectionChanged(ref System.Web.UI.WebControls.DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
            {
             if(DataGridPro1.SelectedItemCount==0)
                   {
                    Session.Remove("DataGridSelection");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_e\"].bomtech_e");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_f\"].bomtech_f");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_g\"].bomtech_g");
                    return;
                   }
             else
                   {
                    // Sized by the selection count, but only the first slot is filled and stored.
                    string[] strs=new string[DataGridPro1.SelectedItemCount];
                    // Finds the column whose name equals Session["KeyField"], which init sets to
                    // the first field name.
                    int intTemp=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField"].ToString());
                    int j=DataGridPro1.GetFirstSelectedItemIndex();
                    strs[0]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[j].Cells[intTemp]);
                    // Session.Add replaces any earlier value, so the frames submitted next see
                    // only this key.
                    Session.Add("DataGridSelection",strs[0]);
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_e\"].bomtech_e");    
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_f\"].bomtech_f");
                    JSUtil.SubmitForm(this,"parent.frames[\"frame_g\"].bomtech_g");
                   }
            }

     /// <summary>
     /// Hides every row with no cell containing Session["EventArg"]; mySearch re-shows rows that
     /// match, so an earlier search does not stay applied.
     /// </summary>
     private void ShowSearchResult()
            {
             for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
                 {
                  if(!mySearch(i))DataGridPro1.theDataGrid.Items[i].Visible=false;
                 }


            }

     private bool mySearch(int i)
            {
             for (int j=0; j<DataGridPro1.theDataGrid.Items[i].Cells.Count ; j++)
                 {
                  // Culture-sensitive, case-sensitive substring test on the rendered cell text;
                  // for example "10" matches a cell "110".
                  if(DataGridPro1.theDataGrid.Items[i].Cells[j].Text.ToString().IndexOf(Session["EventArg"].ToString())!=-1)
                    { 
                     DataGridPro1.theDataGrid.Items[i].Visible=true;
                     return true;
                    } 
                 }
             return false;    
            }

     private void ShowAll()
            {
             for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
                 {
                  DataGridPro1.theDataGrid.Items[i].Visible=true;
                 }
            }

     /// <summary>
     /// Reloads the rows for the material number, narrowed by the filter text held in
     /// Session["EventArg"].
     /// </summary>
     private void ShowFilterResult(string strs)
          {
           SqlCommand sqlCommand=new SqlCommand();
           sqlCommand.Connection=this.sqlConnection1;
           
           sqlConnection1.Open();
           sqlCommand.CommandText+="select * from 工艺路线_工艺文件 where 物料编号=@MaterielNumber";
           sqlCommand.Parameters.AddWithValue("@MaterielNumber",strs);
           // Whatever ParameterizeFilter returns is wrapped in parentheses and joined with AND, so
           // an OR inside the filter stays under the material-number condition.
           sqlCommand.CommandText+=" and ("+DBUtil.ParameterizeFilter(Session["EventArg"].ToString(),sqlCommand)+")";
           SqlDataReader sqlDataReader1;
           try
             {
              sqlDataReader1=sqlCommand.ExecuteReader();
             }
          catch
             {
              JSUtil.Alert(this,"筛选字符串格式错误！");
              sqlConnection1.Close();
              return;
             }
           ShowDataGrid(sqlDataReader1);
           sqlDataReader1.Close();
           sqlConnection1.Close();
          }

     private void Page_Load(object sender, System.EventArgs e)
            {
             // 在此处放置用户代码以初始化页面

              if (! IsPostBack)
                  { 
                   // When no query argument is set, the grid stays empty and the check below
                   // closes the parent window.
                   if(Session["MyTechQueryArgs"]!=null) ShowAll(Session["MyTechQueryArgs"].ToString());
                   if(DataGridPro1.theDataGrid.Items.Count<1)
                  {
                   JSUtil.Alert(this,"未检索到相关的工艺！");
                   JSUtil.CloseParent(this);
                  }
                  }

              // Checked on every request, so a pending command is applied after the first-request
              // load.
              if(Session["Event"]!=null)
              {
               switch(Session["Event"].ToString())
                   {
                    case "Search":
                                  ShowSearchResult();
                                  // Each case clears the event so the command runs once only.
                                  Session["Event"]=null;
                                  break;
                    case "Filter":
                                  // Expects Session["MyTechQueryArgs"] to be set; ToString on a
                                  // missing value would throw.
                                  ShowFilterResult(Session["MyTechQueryArgs"].ToString());
                                  Session["Event"]=null;
                                  break;
                    case "ShowAll":
                                  ShowAll();
                                  Session["Event"]=null;
                                  break;
                    case "ShowFilterAll":
                                  // Reloads from the database, dropping any filter applied before.
                                  ShowAll(Session["MyTechQueryArgs"].ToString());
                                  Session["Event"]=null;
                                  break;
                   }
              }

            }

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent has attached bomtech_d_Init to Init, so base.OnInit raises it
			// here, before Page_Load.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.bomtech_d_Init);

		}

		/// <summary>
		/// Attaches the selection handler and builds the columns on every request, so they exist
		/// before Page_Load binds or searches rows.
		/// </summary>
		private void bomtech_d_Init(object sender, System.EventArgs e)
		{
           this.DataGridPro1.functionSelectedIndexChangedEventHandler+=new brametra.CustomControl.DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
           if(!IsPostBack)
           {
            Session.Remove("DataGridSelection");
            Session.Remove("AllFields");
            Session.Remove("ShowFields");
            Session.Remove("KeyField");
            Session.Remove("OrderField");
            Session.Remove("NoOrderFields");
           
            // The order here sets the column order, and the first entry becomes the key field.
            string[] strs={"工序号","工序类型","工序名称","工序内容","相关信息","工作中心编号","生产设备编号","配备人数","准备工时","单件工时","单件机时","记数点","质量控制点","选择选项","产品配制","备注"};
            Session.Add("AllFields",strs);
            Session.Add("ShowFields",strs);
            Session.Add("KeyField",strs[0]);        
    
            // OrderField is removed above and not added back.
            Session.Add("NoOrderFields","");
           }
           DataGridPro1.Align=DataGridPro.GridAlign.Full;

           DataGridPro1.bAllowMultiSelection=false;
           string[] strs1 =(string[])Session["ShowFields"];
           // The null check skips column creation when Session["ShowFields"] is missing;
           // GetUpperBound(0) is the last index.
           for(int i=0;strs1!=null && i<=strs1.GetUpperBound(0);i++)
              {
               BoundColumn bc=new BoundColumn();
               bc.HeaderText=strs1[i];
               // Each name must match a column that the table query returns, or DataBind throws.
               bc.DataField=strs1[i];
               DataGridPro1.theDataGrid.Columns.Add(bc);

              }

		}
    }
}
