/*
 * Drives the material frame of a multi-frame routing editor. It shows one material's basic record
 * as a tree, and it turns session-held toolbar events into database deletes, dialogs and submits
 * of the sibling frames. Page_Load is the only dispatcher: it rebuilds the tree on every request,
 * then checks session and query flags in a fixed order, and most branches return once handled.
 * Deletes take two requests. The first stores a pending flag and asks the user to confirm; the
 * second, carrying Del111 or Del222 in the query string, runs Delete or DeletePart. Each query
 * opens and closes one of four connections built from the same connection string.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using Microsoft.Web.UI.WebControls;
using System.Configuration;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using TreeView = Microsoft.Web.UI.WebControls.TreeView;
using TreeNode = Microsoft.Web.UI.WebControls.TreeNode;

namespace brametra.ProductData.StandardRouting
{
	/// <summary>
	/// Summary description for techedit_c.
	/// </summary>
	public class techedit_c : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.TextBox txtMaterielNumber;

		/// <summary>
		/// Names the fifteen columns in the order SetTree selects them. The tree loops cast 0 to 14
		/// to this enum for node labels, so the members, the SELECT list and the loop bound of 15
		/// must stay in step.
		/// </summary>
		enum ColName
		{
			物料编号 = 0,
			物料名称,
			物料规格,
			物料序号,
			物料分类,
			库存,
			控制,
			购制,
			低位代码,
			帐本号,
			帐页号,
			计划员,
			采购员,
			保管员,
			基本备注
		}

		#region Connections
		/// <summary>
		/// myTextEntered keeps a reader open on sqlConnection1 while it queries on sqlConnection2,
		/// because a SqlConnection without multiple active result sets allows only one open reader.
		/// </summary>
		SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		SqlConnection sqlConnection2 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		SqlConnection sqlConnection3 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		SqlConnection sqlConnection4 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		#endregion

		#region Arrange_Tree()
		/// <summary>
		/// Rebuilds Panel1 with a tree for material number strs. An empty number, or one with no
		/// matching row, falls back to the column-name template from ShowKTree.
		/// </summary>
		private void SetTree(string strs)
		{
			ClearTree();
			if (strs == "")
			{
				ShowKTree();
				return;
			}

			TreeView TreeView1=new TreeView ();
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=this.sqlConnection4;
			myCommand.CommandText="Select 物料编号,物料名称,物料规格,物料序号,物料分类,库存,控制,购制,低位代码,帐本号,帐页号,计划员,采购员,保管员,基本备注 From 物料档案_基本档案 where  (物料编号 = @MaterielNumber)";
			myCommand.Parameters.Add(new SqlParameter("@MaterielNumber",strs));
			sqlConnection4.Open();
			SqlDataReader mySqlDataReader=myCommand.ExecuteReader();
			if(mySqlDataReader.Read())
			{
				TreeView1.Nodes.Clear();

				TreeNode tn=new TreeNode();
				tn.ID=null;
				// The root node shows the material number from column 0. Each child gets its
				// column value as ID and "name:value" as text; for example, child 5 reads 库存:
				// followed by that column's value.
				tn.Text=mySqlDataReader[0].ToString();
				TreeView1.Nodes.Add(tn);

				tn.SelectedStyle.Add("BACKGROUND-COLOR","transparent");

				tn.SelectedStyle.Add("COLOR","purple");
				tn.Expanded=true;

				for(int i=0;i<15;i++)
				{
					tn=new TreeNode();
					tn.ID=mySqlDataReader[i].ToString();
					tn.Text=((ColName)i).ToString()+":"+ mySqlDataReader[i].ToString();
					TreeView1.Nodes[0].Nodes.Add(tn);
					tn.SelectedStyle.Add("BACKGROUND-COLOR","transparent");
					tn.DefaultStyle.Add("BACKGROUND-COLOR","transparent");
					tn.SelectedStyle.Add("COLOR","navy");
					tn.SelectedStyle.Add("FONT-SIZE","10pt");
					tn.HoverStyle.Add("FONT-SIZE","8pt");
					tn.HoverStyle.Add("COLOR","purple");
					tn.DefaultStyle.Add("FONT-SIZE","8pt");
					tn.DefaultStyle.Add("COLOR","black");
					tn.HoverStyle.Add("BACKGROUND-COLOR","transparent");
				}
			}
			TreeView1.ShowToolTip=false;
			TreeView1.ShowPlus=false;
			TreeView1.ShowLines=false;
			mySqlDataReader.Close();
			this.sqlConnection4.Close();
			

			// The tree object exists even when no row was read, so this node count is what chooses
			// between the data tree and the template.
			if(TreeView1.Nodes.Count!=0)
			{
				this.Panel1.Controls.Add(TreeView1);
			}
			else
			{
				ShowKTree();
			}
		}

		//Delete_Node
		private void ClearTree()
		{
			//Check the Tree else clear the tree list
			if (this.Panel1.Controls.Count>0)
			{
				// Emptying Panel1 first means each rebuild leaves exactly one tree in it; SetTree
				// and ShowKTree both call this before adding a tree.
				this.Panel1.Controls.Clear();
			}
		}

		/// <summary>
		/// Shows a template tree whose children carry only column names, with IDs "0" to "14" taken
		/// from the loop index rather than from data.
		/// </summary>
		private void ShowKTree()
		{
			ClearTree();
		
			TreeView TreeView1=new TreeView ();
			TreeView1.Nodes.Clear();
			
			TreeNode tn=new TreeNode();
			tn.ID=null;
			tn.Text="物料基本档案";
			TreeView1.Nodes.Add(tn);
			tn.SelectedStyle.Add("BACKGROUND-COLOR","transparent");
			tn.SelectedStyle.Add("COLOR","purple");
			tn.SelectedStyle.Add("FONT-SIZE","8pt");
			tn.HoverStyle.Add("FONT-SIZE","8pt");
			tn.HoverStyle.Add("COLOR","purple");
			tn.HoverStyle.Add("BACKGROUND-COLOR","transparent");
			tn.Expanded=true;
				
			for(int i=0;i<15;i++)
			{
				tn=new TreeNode();
				tn.ID=i.ToString();
				tn.Text=((ColName)i).ToString();
				TreeView1.Nodes[0].Nodes.Add(tn);
				tn.SelectedStyle.Add("BACKGROUND-COLOR","transparent");
				tn.DefaultStyle.Add("BACKGROUND-COLOR","transparent");
				tn.SelectedStyle.Add("COLOR","navy");
				tn.SelectedStyle.Add("FONT-SIZE","10pt");
				tn.HoverStyle.Add("FONT-SIZE","8pt");
				tn.HoverStyle.Add("COLOR","purple");
				tn.DefaultStyle.Add("FONT-SIZE","8pt");
				tn.DefaultStyle.Add("COLOR","black");
				tn.HoverStyle.Add("BACKGROUND-COLOR","transparent");
			}
			TreeView1.ShowToolTip=false;
			TreeView1.ShowPlus=false;
			TreeView1.ShowLines=false;
			this.Panel1.Controls.Add(TreeView1);
		}
        #endregion

        #region MyFun()

		/// <summary>
		/// Returns true when a basic-record row exists for the trimmed textbox number; otherwise it
		/// alerts the user and returns false. The Edit case uses it to stop before touching the
		/// other frames.
		/// </summary>
		private bool HaveMateriel()
		{
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=this.sqlConnection1;
			myCommand.CommandText="select 自动编号 from 物料档案_基本档案 where 物料编号=@MaterielNumber";
			myCommand.Parameters.Add(new SqlParameter("@MaterielNumber",this.txtMaterielNumber.Text.Trim()));
			sqlConnection1.Open();
			SqlDataReader sqlDataReader=myCommand.ExecuteReader();
			if(!sqlDataReader.Read())
			{
				JSUtil.Alert((System.Web.UI.Page )this,"您填写的物料编号不存在，请重新填写！");
				sqlDataReader.Close();
				sqlConnection1.Close();
				return false;
			}
			sqlDataReader.Close();
			sqlConnection1.Close();
			return true;
		}

		/// <summary>
		/// Removes every routing-file row for the number in Session["MaterielNumber"] and logs
		/// success with code 76. On an exception it shows the escaped number and message in an
		/// alert instead of throwing.
		/// </summary>
		private void Delete()
		{
			// Returns without deleting when no number is in session while Event111 is still set.
			if (Session["MaterielNumber"]==(Object)null && Session["Event111"]!=null)
			{
				return;
			}
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=this.sqlConnection1;
			sqlConnection1.Open();

			myCommand.CommandText="delete from 工艺路线_工艺文件 where 物料编号=@MaterielNumber";
			myCommand.Parameters.Add(new SqlParameter("@MaterielNumber",Session["MaterielNumber"].ToString()));
			try
			{
				myCommand.ExecuteNonQuery();

				DBUtil.WriteLog (Session["uid"].ToString (),Request.UserHostAddress ,76,null ,"清除工艺路线成功！");
			}
			catch(System.Exception err)
			{
				JSUtil.Alert((System.Web.UI.Page )this,"清除工艺路线"+JsText(Session["MaterielNumber"].ToString())+"出错！"+JsText(err.Message));
			}
			sqlConnection1.Close();
		}

		/// <summary>
		/// Removes only the routing row whose 工序号 equals Session["EditRow"] for the session's
		/// number; logging and error reporting match Delete.
		/// </summary>
		private void DeletePart()
		{
			// The early return needs both a missing number or row and a set Event222; the inner if
			// is the second test of one condition.
			if (Session["MaterielNumber"]==(Object)null||Session["EditRow"]==(Object)null )
				if (Session["Event222"]!=null)
				{
					return;
				}

			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=this.sqlConnection1;
			sqlConnection1.Open();

			myCommand.CommandText="delete from 工艺路线_工艺文件 where 物料编号=@MaterielNumber and 工序号=@ProcessNo";
			myCommand.Parameters.Add(new SqlParameter("@MaterielNumber",Session["MaterielNumber"].ToString()));
			myCommand.Parameters.Add(new SqlParameter("@ProcessNo",Session["EditRow"].ToString()));
			try
			{
				myCommand.ExecuteNonQuery();

				DBUtil.WriteLog (Session["uid"].ToString (),Request.UserHostAddress ,76,null ,"删除工艺路线工序成功！");
			}
			catch(System.Exception err)
			{
				JSUtil.Alert((System.Web.UI.Page )this,"删除工艺路线工序"+JsText(Session["MaterielNumber"].ToString())+"出错！"+JsText(err.Message));
			}
			sqlConnection1.Close();
		}

		private static string JsText(string s)
		{
			System.Text.StringBuilder sb=new System.Text.StringBuilder(s.Length);
			foreach(char ch in s)
			{
				if(ch=='"'||ch=='\''||ch=='\\'||ch=='<'||ch=='>'||ch=='&'||ch<' ')
					sb.Append("\\u").Append(((int)ch).ToString("x4"));
				else
					sb.Append(ch);
			}
			return sb.ToString();
		}

        #endregion

        #region Text_Entered()
        /// <summary>
		/// text_enter()
		/// </summary>
		private void myTextEntered()
		{
			// Validates the typed number: only a part whose 购制 value is "M" goes on, while any
			// other value or an unknown number gets an alert and a resubmit of frame_d. For a
			// valid part with no routing rows yet, the user is offered an add, which reposts this
			// frame with AddTechnics in the query string.
			SqlCommand myCommand=new SqlCommand();
			myCommand.Connection=this.sqlConnection1;
			myCommand.CommandText="select 购制 from 物料档案_基本档案 where 物料编号=@MaterielNumber";
			myCommand.Parameters.Add(new SqlParameter("@MaterielNumber",txtMaterielNumber.Text.ToString().Trim()));
			sqlConnection1.Open();
			SqlDataReader sqlDataReader=myCommand.ExecuteReader();
			if(sqlDataReader.Read())
			{
				// The value is trimmed first, so a padded "M " still passes.
				if(sqlDataReader[0].ToString().Trim()!="M")
				{							 
					string Str="<script language=javascript>\t window.alert(\"编号为{0}的物料不是自制件!\"); parent.frames[\"frame_d\"].techedit_d.submit();  </script>";
					Str=String.Format (Str,sqlDataReader[0].ToString());
					this.RegisterClientScriptBlock("strscript02324",Str);
					sqlDataReader.Close();
					sqlConnection1.Close();
					return;
				}

				// CtxtEntered records the accepted number for later requests; it is set back to
				// null when the lookup finds no row.
				Session.Add("CtxtEntered",txtMaterielNumber.Text.ToString ());

				JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_d\"].techedit_d");
			
			
				// This command runs on sqlConnection2 because sqlDataReader still holds
				// sqlConnection1.
				SqlCommand cmd=new SqlCommand() ;
				cmd.CommandText="select 自动编号 from 工艺路线_工艺文件 where 物料编号=@MaterielNumber";
				cmd.Parameters.Add(new SqlParameter("@MaterielNumber",this.txtMaterielNumber.Text.ToString().Trim ()));
				cmd.Connection =this.sqlConnection2 ;
				this.sqlConnection2 .Open ();
				SqlDataReader sqldr=cmd.ExecuteReader ();				
				if (!sqldr.Read () )
				{
					// The number is URL-encoded with the request's encoding so it arrives intact
					// in the AddTechnics branch of Page_Load.
					string str="<script language=javascript> if(window.confirm(\"是否增加工艺？\")==true)  {parent.frames[\"frame_c\"].techedit_c.action=\"techedit_c.aspx?AddTechnics="+HttpUtility.UrlEncode(this.txtMaterielNumber.Text.ToString().Trim (),Request.ContentEncoding)+"\"; parent.frames[\"frame_c\"].techedit_c.submit();} </script>";
					this.RegisterClientScriptBlock ("strscript0322",str);
				}
				sqldr.Close ();
				this.sqlConnection2 .Close ();
			
				return;
			}
			else							
			{
				Session["CtxtEntered"]=null;;
				string Str="<script language=javascript>\t window.alert(\"无此物料或输入错误，请重试！\"); parent.frames[\"frame_d\"].techedit_d.submit(); </script>";
				this.RegisterClientScriptBlock("strscript01",Str);
				sqlDataReader.Close();
				sqlConnection1.Close();
			}
		}
		#endregion

		/// <summary>
		/// The order of checks matters, because earlier branches return before later ones see their
		/// flags. The tree is rebuilt from the textbox first, so every response shows the current
		/// material.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// SwitchCaseTables.TecheditC is filled once with toolbar names and their indices if it is null; later loads
			// reuse it.
			if(SwitchCaseTables.TecheditC==(Hashtable)null)
			{
				// Capacity 20 and load factor 0.5 hold the ten toolbar keys, which map to 0
				// through 9.
				Hashtable ht=new Hashtable(20,0.5f);
				ht.Add("Search",0);
				ht.Add("Filter",1);
				ht.Add("Copy",2);
				ht.Add("RecordQuery",3);
				ht.Add("Edit",4);
				ht.Add("Add",5);
				ht.Add("Print",6);
				ht.Add("Output",7);
				ht.Add("Delete",8);
				ht.Add("DeletePart"	,9 );
				SwitchCaseTables.TecheditC=ht;
			}

			this.txtMaterielNumber.Attributes.Add("OnDblClick","txtDblClick()");
			this.txtMaterielNumber.Attributes.Add("OnKeyDown","OnKeyDown()");
						
			SetTree(this.txtMaterielNumber.Text.ToString().Trim());
				
			// On the first request the template tree replaces whatever SetTree built, and a
			// CMaterielNumber query value prefills the textbox. No event branch runs.
			if (!this.IsPostBack)
			{
				ShowKTree ();
				Session["txtEntered"]=null;
				Session["MaterielNumbel"]=null;
				if(Request.QueryString["CMaterielNumber"]!=null)
				{
					this.txtMaterielNumber.Text=Request.QueryString["CMaterielNumber"].ToString();
				}
				return;
			}
			
			// A selected value of "ok" means a number was picked elsewhere. It is stored, the tree
			// redrawn and frames e, f and g resubmitted, and the flag is cleared so it fires once.
			if (Session["selected"]!=null&&Session["selected"].ToString()=="ok")
			{
				Session.Add("MaterielNumber",this.txtMaterielNumber.Text.ToString().Trim());
				SetTree(this.txtMaterielNumber.Text.ToString().Trim ());

				JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_e\"].techedit_e");
				JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_f\"].techedit_f");
				JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_g\"].techedit_g");
			
				Session["selected"]=null;	
				return;
			}

			// This is the second step of a full delete. It runs only when the Del111 key arrives
			// while Event111 is still pending; the flag is then cleared and frame_d resubmitted.
			// No return follows, so later checks still run.
			if(Session["Event111"]!=null && Request.QueryString["Del111"]!=null)
			{
				switch(Session["Event111"].ToString())
				{
					case "Delete111":
						Delete();
						Session["Event111"]=null;
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_d\"].techedit_d");
						break;
				}
			}
			// The same two-step pattern deletes one process row, using Del222 and Event222.
			if(Session["Event222"]!=null && Request.QueryString["Del222"]!=null)
			{
				switch(Session["Event222"].ToString())
				{
					case "Delete222":
						this.DeletePart ();
						Session["Event222"]=null;
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_d\"].techedit_d");
						break;
				}
			}
   

			// Handles the toolbar event held in session. Each case first needs a number in the
			// textbox; on an empty box it alerts and clears the event.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					// Search, Filter, Print and Output only store the number and resubmit frame_d,
					// and they leave Session["Event"] set.
					case "Search":
						if(this.txtMaterielNumber.Text.Trim()=="")
						{
							JSUtil.Alert((System.Web.UI.Page)this,"您还没有选择物料编号！");
							Session["Event"] = null;
							return;
						}
						Session.Add("MaterielNumber",this.txtMaterielNumber.Text.ToString().Trim ());
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_d\"].techedit_d");
						break;
					
					case "Filter":
						if(this.txtMaterielNumber.Text.Trim()=="")
						{
							JSUtil.Alert((System.Web.UI.Page)this,"您还没有选择物料编号！");
							Session["Event"] = null;
							return;
						}
						Session.Add("MaterielNumber",this.txtMaterielNumber.Text.ToString().Trim ());
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_d\"].techedit_d");
						break;

					// Copy and RecordQuery clear the event before opening their dialogs; otherwise
					// the next postback would match the case again and reopen them.
					case "Copy":
						if(this.txtMaterielNumber.Text.Trim()=="")
						{
							JSUtil.Alert((System.Web.UI.Page)this,"您还没有选择物料编号！");
							Session["Event"] = null;
							return;
						}
						Session.Add("MaterielNumber",this.txtMaterielNumber.Text.ToString().Trim ());
						Session["Event"]=null;
						JSUtil.OpenDialog((System.Web.UI.Page )this,"techedit_copy_dialog.aspx",400,300,"techedit_c");
						break;


					case "RecordQuery":
						if(this.txtMaterielNumber.Text.Trim()=="")
						{
							JSUtil.Alert((System.Web.UI.Page)this,"您还没有选择物料编号！");
							Session["Event"] = null;
							return;
						}
						Session.Add("MaterielNumber",this.txtMaterielNumber.Text.ToString().Trim ());
						Session["Event"]=null;
						JSUtil.OpenDialog((System.Web.UI.Page )this,"techedit_recordquery_dialog.aspx",270,200);
						break;
					 
					// Edit alone checks that the number exists, then sets Hasadd and the g_Edit,
					// f_Edit and e_Edit flags and submits frames a, d, e, f and g.
					case "Edit":
						if(this.txtMaterielNumber.Text.Trim()=="")
						{
							JSUtil.Alert((System.Web.UI.Page)this,"您还没有选择物料编号！");
							Session["Event"] = null;
							return;							
						}
						if(!this.HaveMateriel())
						{
							return;		
						}
						Session.Add("MaterielNumber",this.txtMaterielNumber.Text.ToString().Trim ());						
						Session.Add("Hasadd","true");


						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_a\"].techedit_a");
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_d\"].techedit_d");
						Session.Add("g_Edit","true");
						Session.Add("f_Edit","true");
						Session.Add("e_Edit","true");
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_e\"].techedit_e");
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_f\"].techedit_f");
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_g\"].techedit_g");
						break;
					
					// Add skips the existence check and sets g_Add, f_Add and e_Add in place of
					// the Edit flags.
					case "Add":
						if(this.txtMaterielNumber.Text.Trim()=="")
						{
							JSUtil.Alert((System.Web.UI.Page)this,"您还没有选择物料编号！");
							Session["Event"] = null;
							return;
						}

						Session.Add("MaterielNumber",this.txtMaterielNumber.Text.ToString().Trim ());						
						Session.Add("Hasadd","true");
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_a\"].techedit_a");
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_d\"].techedit_d");
						Session.Add("g_Add","true");
						Session.Add("f_Add","true");
						Session.Add("e_Add","true");
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_e\"].techedit_e");
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_f\"].techedit_f");
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_g\"].techedit_g");
						break;
					
					case "Print":
						if(this.txtMaterielNumber.Text.Trim()=="")
						{
							JSUtil.Alert((System.Web.UI.Page)this,"您还没有选择物料编号！");
							Session["Event"] = null;
							return;
						}
						Session.Add("MaterielNumber",this.txtMaterielNumber.Text.ToString().Trim ());
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_d\"].techedit_d");
					 						
						break;
					
					case "Output":
						if(this.txtMaterielNumber.Text.Trim()=="")
						{
							JSUtil.Alert((System.Web.UI.Page)this,"您还没有选择物料编号！");
							Session["Event"] = null;
							return;
						}
						Session.Add("MaterielNumber",this.txtMaterielNumber.Text.ToString().Trim ());
						JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_d\"].techedit_d");
						break;
					
					// This is the first step of a full delete. It records the number and Event111,
					// then asks the user to confirm against the frame_c form with Del111=OK, which
					// the Event111 branch handles on the next request.
					case "Delete":												
						if(this.txtMaterielNumber.Text.Trim()=="")
						{
							JSUtil.Alert((System.Web.UI.Page)this,"您还没有选择物料编号！");
							Session["Event"] = null;
							return;
						}
						Session["Event"]=null;
						Session.Add("MaterielNumber",this.txtMaterielNumber.Text.ToString().Trim ());
						Session.Add("Event111","Delete111");
						JSUtil.Confirm(this,String.Format("确认清除工艺路线(物料编号为{0}的所有工序)吗？",JsText(this.txtMaterielNumber.Text.Trim()) ),"parent.frames[\"frame_c\"].techedit_c","techedit_c.aspx?Del111=OK");
						break;
					
					// Needs a selected row in Session["EditRow"]; without one it returns silently.
					case "DeletePart":
						if(this.txtMaterielNumber.Text.Trim()=="")
						{
							JSUtil.Alert((System.Web.UI.Page)this,"您还没有选择物料编号！");
							Session["Event"] = null;
							return;
						}
						if(Session["EditRow"]==null)
							return;
						Session["Event"]=null;
						Session.Add("MaterielNumber",this.txtMaterielNumber.Text.ToString().Trim());
						Session.Add("Event222","Delete222");
						JSUtil.Confirm(this,String.Format("确认清除工艺路线(物料编号为{0}的工序{1})吗？",
							JsText(this.txtMaterielNumber.Text.Trim()),JsText(Session["EditRow"].ToString()) ),"parent.frames[\"frame_c\"].techedit_c","techedit_c.aspx?Del222=OK");
						break;
				}
				// Every event branch ends the request here, so AddTechnics, OKOK and entered are
				// not handled on the same request.
				return;
			}

			// Reached when the user accepts the add prompt from myTextEntered. The query number
			// becomes current, frames are resubmitted with the AddOK flags, and Event is set to
			// "Add" so this page's next postback runs the Add case.
			if(Request.QueryString["AddTechnics"]!=null)
			{
				Session.Add("MaterielNumber",Request.QueryString["AddTechnics"].ToString () .Trim ());
				this.txtMaterielNumber.Text=Request.QueryString["AddTechnics"].ToString () .Trim ();
				ClearTree();
				SetTree(this.txtMaterielNumber.Text.ToString().Trim());
				Session.Add("Event","Add");
				Session["hasadd"]=null;
				Session.Add("hasadd","true");						
						
				JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_a\"].techedit_a");
				JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_d\"].techedit_d");
				Session.Add("AddOKe","true");
				Session.Add("AddOKf","true");
				Session.Add("AddOKg","true");
				JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_e\"].techedit_e");
				JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_f\"].techedit_f");
				JSUtil.SubmitForm((System.Web.UI.Page )this,"parent.frames[\"frame_g\"].techedit_g");
				return;
			}

			// OKOK carries a number chosen elsewhere; it is loaded into the textbox, validated
			// through myTextEntered, and then cleared.
			if(Session["OKOK"]!=null)
			{
				this.txtMaterielNumber.Text=Session["OKOK"].ToString();
				SetTree(this.txtMaterielNumber.Text.ToString().Trim());
				myTextEntered();
				Session["OKOK"]=null;
				Session.Add("MaterielNumber",this.txtMaterielNumber.Text.ToString().Trim());
				return;
			}

			// An entered query key triggers validation of the typed number, then falls through to
			// store it.
			if(Request.QueryString["entered"]!=null)
			{
				myTextEntered();
			}
			
			// Any request that reaches here leaves the textbox value, even an empty one, as the
			// session's current material.
			Session.Add("MaterielNumber",this.txtMaterielNumber.Text.ToString().Trim());			
		}

		#region Web OnInit

		/// <summary>
		/// Handlers are attached before base.OnInit raises Init, so techedit_c_Init runs on this
		/// same request.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.techedit_c_Init);
		}
		#endregion

		/// <summary>
		/// On a non-postback visit, clears the session flags that Page_Load dispatches on, so stale
		/// events from an earlier visit cannot fire. Init runs before Load, so Page_Load sees them
		/// cleared.
		/// </summary>
		private void techedit_c_Init(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				Session["Event"]=null;
				Session["Event111"]=null;
				Session["Event222"]=null;
				Session["selected"]=null;
				Session["OKOK"]=null;
				Session["MaterielNumber"]=null;
			}
		}
	}
}
