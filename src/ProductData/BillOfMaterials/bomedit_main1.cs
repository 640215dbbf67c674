/*
 * Drives the upper frame of a framed bill-of-materials editor. It shows one record from 物料档案_基本档案
 * in a DataGridPro grid and, through session keys and client-script form submits, tells the
 * sibling frames (frame_main2, frame_top, frame_left) which material to work on. Each request runs
 * Init, which sets up the session field lists and builds the grid columns, then Page_Load.
 * Page_Load checks login, reacts to session and query-string flags in a fixed order, fills the
 * grid and dispatches the toolbar command held in Session["Event"]. Two radio buttons mark the
 * shown material as child or parent. PreRender pushes a snapshot of the view onto a ViewState
 * stack that a "HistoryBack" event pops to restore an earlier view.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using brametra.CustomControl;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Summary description for bomedit_main1.
	/// </summary>
	public class bomedit_main1 : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.RadioButton selectchild;
		protected System.Web.UI.WebControls.RadioButton selectparent;
		/// <summary>
		/// Shared by every query helper below; each one opens it just before running its reader and
		/// closes it right after, so the helpers use it one at a time.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Member order matches the select list in GetMaterielnum_name, which casts each column
		/// index to this enum to get its tooltip label, so the 17 members must stay in step with
		/// that query and its loop bound.
		/// </summary>
		private enum ColName {物料编号,物料名称,物料规格,物料序号,物料分类,商品代码,库存,控制,购制,低位代码,缺省仓库,帐本号,帐页号,计划员,采购员,保管员,基本备注}
		
		/// <summary>
		/// 填充物料档案信息
		/// </summary>
		/// <param name="strs"></param>
		private void ShowMaterielInfo(string strs)
		{
			// The field list is set by the Init handler, which runs earlier in every request; the
			// fields are joined with commas, e.g. {"物料编号","物料名称"} gives "物料编号,物料名称". Only the
			// material number is passed as a parameter.
			string[] Fields=(string[])Session["ShowFields1"];
			string strFields=Fields[0];
			for (int i=1;i<=Fields.GetUpperBound(0);i++)
			{
				strFields+=","+Fields[i];
			}
			SqlDataAdapter m_d=new SqlDataAdapter(string.Format("select {0} from 物料档案_基本档案 where 物料编号=@materielnumber ",strFields),sqlConnection1);
			m_d.SelectCommand.Parameters.Add(new SqlParameter("@materielnumber",strs));
			DataSet ds=new DataSet();
			m_d.Fill(ds);
			DataView dview=new DataView(ds.Tables[0]);
			// An unknown number yields zero rows and an empty grid, which the Items.Count<1 checks
			// elsewhere treat as "no material shown".
			DataGridPro1.DataSource=dview;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// ShowNone
		/// </summary>
		private void ShowNone()
		{
			// Filtering on a null key returns the table's columns but only rows whose key is null,
			// so the grid binds with the full layout and normally no rows.
			SqlDataAdapter m_d=new SqlDataAdapter("select * from 物料档案_基本档案 where 物料编号 IS NULL ",sqlConnection1);
			DataSet ds=new DataSet();
			m_d.Fill(ds);
			DataView dview=new DataView(ds.Tables[0]);
			DataGridPro1.DataSource=dview;
			DataGridPro1.DataBind();
		}
		/// <summary>
		/// Registered in the Init handler as the grid's selection callback; it keeps the key value
		/// of the first selected row in Session["DataGridSelection1"] and removes that key when
		/// nothing is selected.
		/// </summary>
		private void DataGridPro1_OnSelectionChanged(ref DataGrid theDataGrid, bool[] arr_bSelection, int iMouseClickedRowIndex)
		{
			if ( DataGridPro1.SelectedItemCount==0 )
			{
				Session.Remove("DataGridSelection1");
				return;
			}
			string[] strFields=new string[DataGridPro1.SelectedItemCount];
			int i=0;
			// The key column is found by its header name; Init sets KeyField1 to the first field,
			// so with the default field list the index is 0.
			int index=UIUtil.GetIndex(DataGridPro1.theDataGrid.Columns,Session["KeyField1"].ToString());
			i = DataGridPro1.GetFirstSelectedItemIndex();
			strFields[0]=DataGridPro1.GetCellValue(DataGridPro1.theDataGrid.Items[i].Cells[index]);
			Session.Add("DataGridSelection1",strFields[0]);

		}
		/// <summary>
		/// 判断是否有此物料
		/// </summary>
		/// <param name="thestrs"></param>
		/// <returns></returns>
		private bool HaveMateriel(string thestrs)
		{
			// Returns true as soon as Read() finds one row for the trimmed number; the returned
			// value itself is not examined.
			bool flag=false;
			SqlCommand sqlcmd=new SqlCommand();
			sqlcmd.Connection=sqlConnection1;
			sqlcmd.CommandText="select 物料编号 from 物料档案_基本档案 where 物料编号=@materielnumber ";
			sqlcmd.Parameters.Add(new SqlParameter("@materielnumber",thestrs.Trim()));
			sqlConnection1.Open();
			SqlDataReader exesqlcmd=sqlcmd.ExecuteReader();
			if (exesqlcmd.Read())
			{
				flag=true;
			}
			exesqlcmd.Close();
			sqlConnection1.Close();
			return flag;
		}
		/// <summary>
		/// 得到预配置号产品配置
		/// </summary>
		/// <param name="thestrs"></param>
		/// <returns></returns>
		private string  PrepareConfigrue(string thestrs)
		{
			// Returns the trimmed 产品配置 of the first row whose 预配置号 equals the trimmed input, or an
			// empty string when no row matches.
			string a="";
			SqlCommand sqlcmd=new SqlCommand();
			sqlcmd.Connection=sqlConnection1;
			sqlcmd.CommandText="select 产品配置 from 产品结构_预配置表 where 预配置号=@prepareno ";
			sqlcmd.Parameters.Add(new SqlParameter("@prepareno",thestrs.Trim()));
			sqlConnection1.Open();
			SqlDataReader exesqlcmd=sqlcmd.ExecuteReader();
			if (exesqlcmd.Read())
			{
				a=exesqlcmd[0].ToString().Trim();
			}
			exesqlcmd.Close();
			sqlConnection1.Close();
			return a;
		}
		//编辑单号
		private void TextEntered(object sender,EventArgs e)
		{
			// Attached to TextChanged in Page_Load, so it runs after Page_Load in a postback where
			// the box changed. The tests run in order: unknown material, matrix parent, configure
			// item, then plain material. Each branch returns, so a material that is both a matrix
			// parent and a configure item only takes the matrix branch.
			if (!HaveMateriel(TextBox1.Text.ToString().Trim()))
			{
				// Clearing both radios and the parent id makes the later toolbar checks in
				// EventDealWith see no selection.
				selectparent.Checked=false;
				selectchild.Checked=false;
				Session["DblClickmain2"]=null;
				JSUtil.Alert(this,"无此物料或输入有误！");
                Session["ParentIdofMateriel"]=null;
				Session.Add("main2ShowNone","true");
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
				return;
			}
			if (IsMatrixParent(TextBox1.Text.ToString().Trim()))
			{
				if (ViewState["againselectedoption"]==null)
					ViewState["againselectedoption"]=1;
				// The value left here is always 0, which is the only value for which the
				// selectedoption branch of Page_Load opens the configuration dialog.
				ViewState["againselectedoption"]=0;
				JSUtil.Confirm(this,"是否选择选项？","parent.frames[\"frame_main1\"].bomedit_main1","bomedit_main1.aspx?Event=selectedoption");
				ShowMaterielInfo(TextBox1.Text.ToString().Trim());
				selectparent.Checked=false;
				selectchild.Checked=true;
				Session.Add("SelectChild",TextBox1.Text.ToString().Trim());
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
				return;
			}
			if (IsConfigureItem(TextBox1.Text.ToString().Trim()))
			{
			   Session.Add("SelectChild",TextBox1.Text.ToString().Trim());
				selectchild.Checked=true;
				selectparent.Checked=false;
				// Stores an empty string when no pre-configuration row exists for this number.
				Session.Add("theProductPrepareConfigure",PrepareConfigrue(TextBox1.Text.ToString().Trim()));
				JSUtil.Alert(this,string.Format("{0}是预配置物料！",TextBox1.Text.ToString().Trim()));
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
				ShowMaterielInfo(TextBox1.Text.ToString().Trim());
				return;
			}
			// Plain material: Page_Load already filled the grid from the text box in this request,
			// so the first cell of row 0 holds the number.
			if (DataGridPro1.theDataGrid.Items.Count<1 )
			{
				return;
			}
			Session.Add("SelectChild",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString());
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
			selectchild.Checked=true;
			selectparent.Checked=false;
		}
		/// <summary>
		/// 是否是矩阵父项
		/// </summary>
		/// <param name="strs"></param>
		/// <returns></returns>
		private bool IsMatrixParent(string strs)
		{
			// Reads the 矩阵父项 flag from 物料档案_设计档案; a missing row leaves the result false.
			bool flag=false;
			SqlCommand sqlcmd=new SqlCommand();
			sqlcmd.Connection=sqlConnection1;
			sqlcmd.CommandText="select 矩阵父项 from 物料档案_设计档案 where 物料编号=@materielnumber";
			sqlcmd.Parameters.Add(new SqlParameter("@materielnumber",strs));
			sqlConnection1.Open();
			SqlDataReader exesqlcmd=sqlcmd.ExecuteReader();
			if (exesqlcmd.Read())
			{
				// A row with no value for this flag reads as false.
				if (!exesqlcmd.IsDBNull(0) && exesqlcmd.GetBoolean(0))
				{
					flag=true;
				}
			}
			exesqlcmd.Close();
			sqlConnection1.Close();
			return flag;
		}
		//是否是配置项
		private bool IsConfigureItem(string strs)
		{
			bool flag=false;
			SqlCommand sqlcmd=new SqlCommand();
			sqlcmd.Connection=sqlConnection1;
			sqlcmd.CommandText="select 物料分类 from 物料档案_基本档案 where 物料编号=@materielnumber";
			sqlcmd.Parameters.Add(new SqlParameter("@materielnumber",strs));
			sqlConnection1.Open();
			SqlDataReader exesqlcmd=sqlcmd.ExecuteReader();
			if (exesqlcmd.Read())
			{
				// The value is trimmed before the compare, so a padded classification still
				// matches "99", the value this code treats as a configure item.
				if (exesqlcmd[0].ToString().Trim()=="99")
				{
					flag=true;
				}
			}
			exesqlcmd.Close();
			sqlConnection1.Close();
			return flag;
		}
		/// <summary>
		/// 输入物料编号后再显示
		/// </summary>
		private void ShowAgain()
		{
		  // Called from Page_Load when Session["showagain"] is "yes". It republishes the first
		  // grid key as child or parent, depending on which radio is the only one set. With
		  // neither or both set, it only resubmits frame_main2.
		  if (DataGridPro1.theDataGrid.Items.Count<1)
		  {
			 return;
		  }
		  //配置物料
		  if (selectchild.Checked&&!selectparent.Checked)
		  {
			 Session.Add("SelectChild",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString());
			 JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
			 return;
		  }
		  //选择父项
		  if (!selectchild.Checked&&selectparent.Checked)
		  {
			 Session.Add("SelectParent",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString());
			 JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
			 return;
		  }
		  JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
		} 
		/// <summary>
		/// 每个item的tooltip的数据
		/// </summary>
		private void DataGridPro1_ItemDataBound(object sender, DataGridItemEventArgs e) 
		{
			// ItemIndex is -1 for the header and footer, and "&nbsp;" is what the grid renders for
			// an empty cell. Both are skipped so no lookup runs for them.
			if (e.Item.ItemIndex !=-1)
				if (e.Item.Cells[0].Text!="&nbsp;")
					e.Item.ToolTip =GetMaterielnum_name(e.Item.Cells[0].Text.ToString().Trim());
		}

		/// <summary>
		/// 得到物料信息，替换ItemDataBound事件
		/// </summary>
		/// <param name="thestrs"></param>
		/// <returns></returns>
		private string GetMaterielnum_name(string thestrs)
		{
			// Builds one "label:value" line per column, with labels taken from ColName by index;
			// e.g. number A1 gives "\n\n物料编号:A1\n" followed by the other columns. It returns just
			// "\n" when no row matches. One query runs per bound grid row.
			string a="\n";
			SqlCommand sqlcmd=new SqlCommand();
			sqlcmd.Connection=sqlConnection1;
			sqlcmd.CommandText="select 物料编号,物料名称,物料规格,物料序号,物料分类,商品代码,库存,控制,购制,低位代码,缺省仓库,帐本号,帐页号,计划员,采购员,保管员,基本备注 from 物料档案_基本档案 where 物料编号=@materielnumber ";
			sqlcmd.Parameters.Add(new SqlParameter("@materielnumber",thestrs));
			sqlConnection1.Open();
			SqlDataReader exesqlcmd=sqlcmd.ExecuteReader();
			while (exesqlcmd.Read())
			{
				// The bound 17 must equal both the select column count and the ColName member
				// count. A larger bound makes the reader index throw, and extra enum indexes would
				// print as numbers.
				for (int i=0;i<17;i++)
					a+="\n"+((ColName)i).ToString()+":"+string.Format("{0}",exesqlcmd[i].ToString())+"\n";
					
			}
			exesqlcmd.Close();
			sqlConnection1.Close();
			return a;
			
		}
		/// <summary>
		/// toolbar中不同事件的处理
		/// </summary>
		private void EventDealWith()
		{
			// Runs after the grid is filled for this request. Every command needs a grid row,
			// whose first cell (the material number under the default field list) is passed on
			// through a session key. Rejections clear Session["Event"] and show an alert. Commands
			// that only submit frame_main2 leave the event set, while the dialog commands clear it
			// after registering their script.
			if (Session["Event"]!=null)
		   {
			   switch(Session["Event"].ToString())
			   {
			    case "Add":
				    // Add also resubmits frame_top when rejected, besides clearing the event.
				    if (DataGridPro1.theDataGrid.Items.Count<1  )
				    {
						Session["Event"]=null;
						JSUtil.Alert(this,"请选择物料编号后再进行增加！");
						JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
						return;
				    }
				    Session.Add("SelectChild",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString());
				    selectchild.Checked=true;
				    selectparent.Checked=false;
					Session.Add("ParentIdofMateriel",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString().Trim());
				    JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
				    return;
			    case "DeletePart":
				    // Only a material shown as child, meaning the child radio set and the parent
				    // radio clear, may have parts deleted; the empty-grid test comes after.
				    if (selectparent.Checked||!selectchild.Checked)
				    {
					    JSUtil.Alert(this,"只能删除子项！");
					    Session["Event"]=null;
					    return;
				    }
				    if (DataGridPro1.theDataGrid.Items.Count<1 ||!selectparent.Checked&&!selectchild.Checked)
				    {
					    Session["Event"]=null;
					    JSUtil.Alert(this,"请选择子项物料编号后再进行删除！");
					    return;
				    }
					Session.Add("ParentIdofMateriel",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString().Trim());
				    JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
				    return;
			    case "Delete":
				    if (selectparent.Checked||!selectchild.Checked)
				    {
					    JSUtil.Alert(this,"只能清除<即删除所有子项>子项！");
					    Session["Event"]=null;
					    return;
				    }
				    if (DataGridPro1.theDataGrid.Items.Count<1 ||!selectparent.Checked&&!selectchild.Checked)
				    {
					    Session["Event"]=null;
					    JSUtil.Alert(this,"请选择子项！");
					    return;
				    }
					Session.Add("ParentIdofMateriel",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString().Trim());
				    JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
				    return;
			    case "Print":
				    if (DataGridPro1.theDataGrid.Items.Count<1 ||!selectparent.Checked&&!selectchild.Checked)
				    {
					    Session["Event"]=null;
                        JSUtil.Alert(this,"请选择一个父项或子项！");
					    return;
				    }
				    // If the child radio is not the sole selection, the number goes to the parent
				    // print key, otherwise to the child print key; e.g. parent set and child clear
				    // stores ParentIdofMateriel_print.
				    if (selectparent.Checked||!selectchild.Checked)
				    {
					    Session.Add("ParentIdofMateriel_print",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString().Trim());
				    }
				    else
				    {
					    Session.Add("ChildIdofMateriel_print",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString().Trim());
				    }
				    JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
				    return;
			    case "Output":
				    if (DataGridPro1.theDataGrid.Items.Count<1 ||!selectparent.Checked&&!selectchild.Checked)
				    {
					    Session["Event"]=null;
                        JSUtil.Alert(this,"请选择一个父项或子项！");
					    return;
				    }
				    if (selectparent.Checked||!selectchild.Checked)
				    {
					    Session.Add("ParentIdofMateriel_output",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString().Trim());
				    }
				    else
				    {
					    Session.Add("ChildIdofMateriel_output",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString().Trim());
				    }
				    JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
				    return;
			    case "Copy":
				    if (DataGridPro1.theDataGrid.Items.Count<1)
				    {
					    Session["Event"]=null;
					    JSUtil.Alert(this,"请选择物料编号后再进行复制！");
					    return;
				    }
				    Session.Add("MaterielNumber_copy",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString().Trim());
				    // The startup script opens the copy dialog modally and submits the left frame
				    // only when the dialog returns "SubmitForm".
				    RegisterStartupScript("MaterielNumber_copy","<script language=javascript> retValue=window.showModalDialog(\"bomedit_copy_dialog.aspx\",null,\"dialogWidth:250px;dialogHeight:265px;help:no;unadorned:yes;resizable:yes;status:no\");  if (retValue!=null)  if (retValue==\"SubmitForm\")  { parent.frames[\"frame_left\"].bomedit_left.submit(); }</script>");
				    Session["Event"]=null;
				    return;
			    case "Replace":
				    if (DataGridPro1.theDataGrid.Items.Count<1)
				    {
					    Session["Event"]=null;
					    JSUtil.Alert(this,"请选择物料编号后再进行替换！");
					    return;
				    }
				    Session.Add("MaterielNumber_replace",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString().Trim());
				    RegisterStartupScript("MaterielNumber_replace","<script language=javascript> retValue=window.showModalDialog(\"bomedit_replace_dialog.aspx\",null,\"dialogWidth:455px;dialogHeight:343px;help:no;unadorned:yes;resizable:yes;status:no\");  if (retValue!=null)  if (retValue==\"SubmitForm\")  { parent.frames[\"frame_left\"].bomedit_left.submit(); }</script>");
				    Session["Event"]=null;
				    return;
			    case "DAQuery":
				    if (DataGridPro1.theDataGrid.Items.Count<1)
				    {
					    Session["Event"]=null;
					    JSUtil.Alert(this,"请选择物料编号后再进行档案查询！");
					    return;
				    }
				    // This command passes the text box value instead of the grid cell used by the
				    // other commands.
				    Session.Add("archivesArgs",TextBox1.Text.ToString().Trim());
				    RegisterClientScriptBlock("strscriptDAQuery","<script language=javascript> window.showModalDialog(\"MaterielArchives_dialog.aspx\",null,\"dialogWidth:443px;dialogHeight:350px;help:no;unadorned:yes;resizable:yes;status:no\");</script>");
				    Session["Event"]=null;
				    return;
			    case "TechQuery":
				    if (DataGridPro1.theDataGrid.Items.Count<1)
				    {
					    Session["Event"]=null;
					    JSUtil.Alert(this,"请选择物料编号后再进行工艺查询！");
					    return;
				    }
				    Session.Add("MyTechQueryArgs",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString().Trim());
				    RegisterClientScriptBlock("strscript4321","<script language=javascript> window.showModalDialog(\"bomtech.aspx\",null,\"dialogWidth:515px;dialogHeight:380px;help:no;unadorned:yes;resizable:yes;status:no\");</script>");
				    Session["Event"]=null;
				    return;
			    case "Edit":
				    // The radio part reduces to "child radio not set", so Edit needs the child
				    // radio checked and at least one grid row.
				    if (DataGridPro1.theDataGrid.Items.Count<1 ||(selectparent.Checked&&!selectchild.Checked||!selectparent.Checked&&!selectchild.Checked))
				    {
					    Session["Event"]=null;
					    JSUtil.Alert(this,"请选择一个物料编号的子项进行修改！");
					    JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
					    return;
				    }
			   Session.Add("ParentIdofMateriel",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString().Trim());
				    JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
				    return;
			   }
			}
		}
		/// <summary>
		/// 增加或编辑
		/// </summary>
		/// <returns></returns>
		private bool IsAddorEdit()
		{
		// Consumes at most one flag per call: the first one found as "true" is cleared and true is
		// returned, so with both set Editing stays set for the next first load.
		if (Session["Adding"]!=null)
			if (Session["Adding"].ToString()=="true")
			{
				Session["Adding"]=null;
				return true;
			}
		if (Session["Editing"]!=null)
			if (Session["Editing"].ToString()=="true")
			{
				Session["Editing"]=null;
				return true;
			}
		return false;
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
				return;
			}
			// Reset to 0 on every request and raised to 1 only on first load, so the
			// MaterielNumber branch below publishes the material only on an initial GET.
			this.ViewState["myclicktree"]=0;
			if(!IsPostBack)
			{
				// Clearing these on first load means the main1SelectMateriel and showagain checks
				// below only act on postbacks.
				Session["DblClickmain2"]=null;
				Session["main1SelectMateriel"]=null;
				Session["showagain"]=null;
				this.ViewState["myclicktree"]=1;//新增或修改时后，直接点击树的结点
				if(IsAddorEdit().Equals(true))
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].bomedit_top");
			}
			// PreRender records a history snapshot only while this is "true", which holds when
			// there is no event or the event is HistoryBack; the Exit branch also turns it off.
			this.ViewState["addhistoryistrue"]="true";
			if (Session["Event"]!=null)
				if (Session["Event"].ToString()!="HistoryBack")
				{
					this.ViewState["addhistoryistrue"]="false";
				}
			JSUtil.ExecuteStartup(this,"document.all.schedule.value=''");
			//补丁
		    JSUtil.ExecuteStartup(this,"clearInterval(parent.frames[\"frame_main1\"].bomedit_main1.document.all.timerID);parent.frames[\"frame_main1\"].bomedit_main1.document.all.schedule.style.display=\"none\";");
			//补丁
			TextBox1.Attributes.Add("OnDblClick","main1txtDblClick()");
			// Attached on each request because the handler is not wired in InitializeComponent;
			// change events fire after Page_Load returns.
			TextBox1.TextChanged+=new EventHandler(TextEntered); 
			TextBox1.Attributes.Add("OnKeyDown","OnKeyDown()");
			// The grid is filled from the typed text first, so ShowAgain and the branches below
			// see the current material.
			if (TextBox1.Text.ToString().Trim().CompareTo("")!=0)
			{
				ShowMaterielInfo(TextBox1.Text.ToString().Trim());
			}
			if (Session["main1SelectMateriel"]!=null)
			{
				TextBox1.Text=Session["main1SelectMateriel"].ToString();
				selectparent.Checked=false;
				selectchild.Checked=true;
				Session["main1SelectMateriel"]=null;
				Session.Add("SelectChild",TextBox1.Text.ToString().Trim());
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
			}
			if (Session["showagain"]!=null&&Session["showagain"].ToString()=="yes")
			{
				ShowAgain();
				Session["showagain"]=null;
			}
			//根据树的结点显示bom
			if (Session["DblClickmain2"]!=null)
			{
				TextBox1.Text=Session["DblClickmain2"].ToString();
				selectchild.Checked=true;
				selectparent.Checked=false;
				Session["DblClickmain2"]=null;
			}
			else if (Request.QueryString["MaterielNumber"]!=null)
			{
				ShowMaterielInfo(Request.QueryString["MaterielNumber"].ToString());
				if ((int )this.ViewState["myclicktree"]==1)
				{
					Session.Add("ParentIdofMateriel",Request.QueryString["MaterielNumber"].ToString()); 
					Session.Add("SelectChild",Request.QueryString["MaterielNumber"].ToString());
					selectchild.Checked=true;
					selectparent.Checked=false;
					JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
					//通过bomedit_topfunc.aspx界面在提交文本框状态时如果有值的话，则需要保留更改
					Session.Add("clickedtreeSelectChild",Request.QueryString["MaterielNumber"].ToString());
					TextBox1.Text=Request.QueryString["MaterielNumber"].ToString();
				}
			}
			else
			{
				ShowNone();
			}
			// Runs again because the text box may have been replaced by a session or query-string
			// value above.
			if (TextBox1.Text.ToString().Trim().CompareTo("")!=0)
			{
				ShowMaterielInfo(TextBox1.Text.ToString().Trim());
			}
			// Must follow the grid fill, since every command reads Items[0] of the grid.
			EventDealWith();
			// On Exit with a material shown, the left frame column is widened and submitted, and
			// no history snapshot is taken for this request.
			if(Session["Exit"]!=null && Session["Exit"].ToString()=="yes")
			{
				if(DataGridPro1.theDataGrid.Items.Count>0)
				{
					Session.Add("ParentIdofMateriel",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString().Trim());
					selectchild.Checked=true;
					selectparent.Checked=false;
					JSUtil.ExecuteStartup(this,"parent.leftposition.cols=\"22%,78%\";");
					JSUtil.SubmitForm(this,"parent.frames[\"frame_left\"].bomedit_left");
					this.ViewState["addhistoryistrue"]="false";
					
				}
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
			}
			if (Request.QueryString["Event"]!=null)
				if (Request.QueryString["Event"].ToString()=="selectedoption")
				{
					// A request that arrives with no value is treated as 1 and opens no dialog;
					// after one pass the value is set back to 1, so the dialog opens once per
					// TextEntered.
					if (ViewState["againselectedoption"]==null)
						ViewState["againselectedoption"]=1;
					if ((int)ViewState["againselectedoption"]==0)
					{
						Session.Add("bomedit_main1MaterielNumber",TextBox1.Text.ToString().Trim());
						RegisterStartupScript("bomproductconfigure_dialog","<script language=javascript> retValue=window.showModalDialog(\"bomproductconfigure_dialog.aspx\",null,\"dialogWidth:305px;dialogHeight:600px;help:no;unadorned:yes;resizable:yes;status:no\");  if (retValue!=null)  if (retValue==\"SubmitForm\")  { parent.frames[\"frame_main1\"].bomedit_main1.submit(); }</script>");
					}
					ViewState["againselectedoption"]=1;
				}
			// This key is not cleared here, so every request republishes the text box value as the
			// child while it is set.
			if (Session["theProductConfigure"]!=null)
			{
				Session.Add("SelectChild",TextBox1.Text.ToString().Trim());
				selectchild.Checked=true;
				selectparent.Checked=false;
				JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
			}
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit raises Init, or bomedit_main1_Init would
		/// not be attached in time.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.selectchild.CheckedChanged += new System.EventHandler(this.selectchild_CheckedChanged);
			this.selectparent.CheckedChanged += new System.EventHandler(this.selectparent_CheckedChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.bomedit_main1_Init);
			this.PreRender += new System.EventHandler(this.bomedit_main1_PreRender);

		}
		#endregion
		/// <summary>
		/// Init //Caution//
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bomedit_main1_Init(object sender, System.EventArgs e)
		{
			 
			// Runs before Page_Load on every request and wires the grid's selection and per-row
			// tooltip handlers.
			JSUtil.ExecuteStartup(this,"parent.frames[\"frame_main1\"].bomedit_main1.document.all.schedule.value=\"\"");
			TextBox1.Attributes.Add("OnFocus","Selected()");
			DataGridPro1.functionSelectedIndexChangedEventHandler+=new DataGridPro.delegateSelectedIndexChangedEventHandler(DataGridPro1_OnSelectionChanged);
			DataGridPro1.theDataGrid.ItemDataBound+=new DataGridItemEventHandler(DataGridPro1_ItemDataBound);
			if(!IsPostBack)
			{
				Session["Event"]=null;
				Session["DblClickmain2"]=null;
			}
			// The field lists are rebuilt on first load or whenever ShowFields1 has been lost, so
			// ShowMaterielInfo and the selection handler can always cast and index them.
			if (!IsPostBack || Session["ShowFields1"]==null)
			{
				Session.Remove("DataGridSelection1");
					
				Session.Remove("AllFields1");
				Session.Remove("ShowFields1");
				Session.Remove("KeyField1");
				Session.Remove("OrderField1");
				Session.Remove("NoOrderFields1");

				// Keeping 物料编号 first is what lets the code elsewhere read Cells[0] as the material
				// number; the order also matches ColName.
				string[] str=new string[17]{"物料编号","物料名称","物料规格","物料序号","物料分类","商品代码","库存",
							   "控制","购制","低位代码","缺省仓库","帐本号","帐页号","计划员","采购员","保管员","基本备注"};
			
				Session.Add("AllFields1",str);
				Session.Add("ShowFields1",str);
				Session.Add("KeyField1",str[0]);
				Session.Add("NoOrderFields1","");

			}


			DataGridPro1.Align =brametra.CustomControl.DataGridPro.GridAlign.Full;
				
				//show
				string[] showFields=(string[])Session["ShowFields1"];
				BoundColumn bndcol;
				// Each shown field gets one BoundColumn whose header and data field are both the
				// column name, so binding picks the matching column of ShowMaterielInfo's result.
				for (int i = 0; i <= showFields.GetUpperBound(0); i++) 
				{
					bndcol=new BoundColumn();

					bndcol.HeaderText=showFields[i];
					bndcol.DataField=showFields[i];

					DataGridPro1.theDataGrid.Columns.Add(bndcol);
				}

		}
		/// <summary>
		/// With an empty grid this returns before touching the radios or session; otherwise it
		/// publishes row 0 as the child and forces the radios to child-only.
		/// </summary>
		private void selectchild_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( DataGridPro1.theDataGrid.Items.Count<1 )
			{
				 return;
			}
			else
			{
				Session.Add("SelectChild",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString());
			}
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
			selectchild.Checked=true;
			selectparent.Checked=false;
		}

		/// <summary>
		/// Mirror of the child handler: it publishes row 0 under SelectParent and forces the radios
		/// to parent-only.
		/// </summary>
		private void selectparent_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( DataGridPro1.theDataGrid.Items.Count<1 )
			{
				return;
			}
			else
			{
				Session.Add("SelectParent",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString());
			}
			JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
			selectchild.Checked=false;
			selectparent.Checked=true;
		}
		/// <summary>
		/// Entries have the form text^@!@^state^@!@^key, where state is 2 for child-only, 1 for
		/// parent-only and 0 otherwise. The stack lives in ViewState, so it lasts only across
		/// postbacks of this page.
		/// </summary>
		private void HistoryAdd()
		{	
			if (!this.IsPostBack || ViewState["historystack"]==null)
			{
				Stack m_history=new Stack();
				ViewState["historystack"]=m_history;
				ViewState["flag"]=0;
			}
			if (Session["Event"]!=null)
				if (Session["Event"].ToString()=="HistoryBack")
				{
					if(((Stack)ViewState["historystack"]).Count==0)
					{
						Session["Event"]=null;
						return;
					}
					string theTopStr="";
                    //将上一个出栈并再压栈
					if ((int)ViewState["flag"]==0)
					{
						theTopStr= ((Stack)ViewState["historystack"]).Pop().ToString();
						ViewState["flag"]=1;
					}
					// With nothing older than the current view, the entry is pushed back and the
					// view stays as it is.
					if(((Stack)ViewState["historystack"]).Count==0)
					{
						((Stack)ViewState["historystack"]).Push(theTopStr);
						Session["Event"]=null;
						return;
					}
					string theString=((Stack)ViewState["historystack"]).Pop().ToString();
					//以下保证出栈后栈中至少有一个元素
					if(((Stack)ViewState["historystack"]).Count==0)
					{
						((Stack)ViewState["historystack"]).Push(theString);
					}
					int i=0;
					int j=0;
					// The separator is 5 characters long; e.g. "A1^@!@^2^@!@^A1" gives i=2, state
					// "2" at i+5=7, j=8 and key "A1" from j+5=13.
					if (theString.Substring(0,i=theString.IndexOf("^@!@^"))=="")
					{
						TextBox1.Text="";
					}
					else
					{
						TextBox1.Text=theString.Substring(0,i=theString.IndexOf("^@!@^"));
					}
					j=theString.IndexOf("^@!@^",i+1);
					if (theString.Substring(j+5,theString.Length-j-5)!="")
					{
						ShowMaterielInfo(theString.Substring(j+5,theString.Length-j-5));
					}
					else
					{
						ShowNone();
					}
					// State 1 restores parent-only, state 2 child-only, and any other state clears
					// both radios and puts a fixed marker value in SelectChild.
					if(theString.Substring(i+5,1)=="1")
					{
						selectparent.Checked=true;
						selectchild.Checked=false;
						if ( DataGridPro1.theDataGrid.Items.Count<1 )
						{
							return ;
						}
						else
						{
							Session.Add("SelectParent",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString());
                            Session.Add("ishistoryback","selectparent");
						}
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
					}
					else if(theString.Substring(i+5,1)=="2")
					{
						selectchild.Checked=true;
						selectparent.Checked=false;
						if ( DataGridPro1.theDataGrid.Items.Count<1 )
						{
							return;
						}
						else
						{
							Session.Add("SelectChild",DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString());
                            Session.Add("ishistoryback","selectchild");
						}
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
					}
					else
					{
						//all
						j=theString.IndexOf("^@!@^",i+1);
						selectparent.Checked=false;
						selectchild.Checked=false;
						Session.Add("SelectChild","@@##!!??%%&&**##@!!@###");
					
						JSUtil.SubmitForm(this,"parent.frames[\"frame_main2\"].bomedit_main2");
					}
					
					Session["Event"]=null;
				    return;
				}
				else
				{
				}
			else
			{
				//为第一步到达中间状态继续或为最后一步到达准备
				if ((int)ViewState["flag"]==1)
				{
					ViewState["flag"]=0;
				}
				string strhistory="";
				strhistory=strhistory+TextBox1.Text.ToString().Trim()+"^@!@^";
				//判断选中状态
				if (selectchild.Checked && !selectparent.Checked)
				{
					strhistory+="2";
				}
				else if (selectparent.Checked && !selectchild.Checked)
				{
					strhistory+="1";
				}
				else
				{
					strhistory+="0";
				}
				strhistory+="^@!@^";
				// With an empty grid the key part stays empty, which makes a later restore call
				// ShowNone.
				if (DataGridPro1.theDataGrid.Items.Count>0)
				{
					strhistory+=DataGridPro1.theDataGrid.Items[0].Cells[0].Text.ToString();
				}
				((Stack)ViewState["historystack"]).Push(strhistory);
			}
		}
		private void bomedit_main1_PreRender(object sender, System.EventArgs e)
		{
			// PreRender runs after Page_Load and the postback change handlers, so the snapshot
			// reflects the radios and text after TextEntered and the CheckedChanged handlers.
			if (this.ViewState["addhistoryistrue"]!=null)
				if (this.ViewState["addhistoryistrue"].ToString()=="true")
				{
					HistoryAdd();
				}
		}
	}
}
