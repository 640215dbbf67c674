/*
 * Lets a user grant or revoke one menu for many rows of 基础信息_岗位编号 at once, storing the links in
 * 基础信息_岗位菜单. A first GET with a MenuID query ticks each row that already holds the menu, saves
 * those ticks in Session["CheckBoxes"] and MenuID in Session["MenuID"], then submits the top
 * frame's form. The top frame then sets Session["Event"] to "Setup" and Session["EventArg"] to the
 * menu, and submits this page's form. On that postback Setup compares each checkbox with its saved
 * tick. Newly ticked rows get the menu, its ancestors and its descendants; unticked rows lose the
 * menu and its descendants. All data helpers share sqlConnection1, which the caller must open
 * first.
 */
namespace brametra.BaseInfo.UserManage
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Configuration;
	using System.Data.SqlClient;
	using brametra.CustomControl;

	public class sys_jobmenu_main : System.Web.UI.Page
	{
		protected brametra.CustomControl.DataGridPro DataGridPro1;
		/// <summary>
		/// Shared by SetOne, UnSetOne and Page_Load; none of the helpers opens or closes it, so it
		/// must already be open when they run.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1=new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected brametra.ZenberiaDataBase hexiedb=new ZenberiaDataBase();
		protected System.Web.UI.WebControls.Button btnReset;
		protected System.Web.UI.WebControls.Button btnSelectAll;

		/// <summary>
		/// Inserts the pair only when no row for it exists, so calls that reach a shared ancestor
		/// twice add no duplicate row. After inserting, it reads back the new row's 自动编号 and logs
		/// it with code 7.
		/// </summary>
		public void SetOne(string PositionID,string MenuID)
		{
			SqlCommand sqlcmd=new SqlCommand();
			sqlcmd.Connection=sqlConnection1;
			sqlcmd.CommandText="select 岗位编号,菜单编号 from 基础信息_岗位菜单 where 岗位编号=@PositionID and 菜单编号=@MenuID";
			sqlcmd.Parameters.AddWithValue("@PositionID",PositionID);
			sqlcmd.Parameters.AddWithValue("@MenuID",MenuID);
			SqlDataReader sr=sqlcmd.ExecuteReader();
			if(!sr.Read())
			{
				sqlcmd.CommandText="insert into 基础信息_岗位菜单(岗位编号,菜单编号) values(@PositionID,@MenuID)";
				// The open reader must be closed before ExecuteNonQuery, because a connection with
				// an open SqlDataReader refuses other commands.
				sr.Close();
				sqlcmd.ExecuteNonQuery();
//取得添加记录的记录ID
				sqlcmd.CommandText="select 自动编号 from 基础信息_岗位菜单 where 岗位编号=@PositionID and 菜单编号=@MenuID";
				sr=sqlcmd.ExecuteReader();
				if(sr.Read())
				{
					// Session["uid"] is relied on here; Page_Load redirects requests that lack it.
					DBUtil.WriteLog(Session["uid"].ToString(),Request.UserHostAddress,7,sr[0].ToString(),"设定岗位菜单！");
				}
				sr.Close(); 
			}
			else
			{
				sr.Close();
			}
		}
		/// <summary>
		/// Adds every ancestor but not MenuID itself, climbing until GetParentMenu returns 0. For
		/// example, if 12's parent is 3 and 3's parent gives 0, only SetOne(pos,"3") runs.
		/// </summary>
		public void SetUpward(string PositionID,int MenuID)
		{
			for(int ParentMenu=DBUtil.GetParentMenu(MenuID);ParentMenu!=0;ParentMenu=DBUtil.GetParentMenu(ParentMenu))
			{
				SetOne(PositionID,ParentMenu.ToString());
			}
		}
		/// <summary>
		/// Depth-first recursion: the node is linked before its children, so the whole subtree ends
		/// up granted.
		/// </summary>
		public void SetDownward(string PositionID,int MenuID)
		{
			SetOne(PositionID,MenuID.ToString());
			int i;
			int[] SubMenus=DBUtil.GetSubMenu(MenuID);
			if(SubMenus!=null)
			{
				// GetUpperBound(0) is the last index; an empty array gives -1 and the loop body
				// never runs.
				for(i=0;i<=SubMenus.GetUpperBound(0);i++)
				{
					SetDownward(PositionID,SubMenus[i]);
				}
			}
		}
		/// <summary>
		/// A granted menu brings its parent chain along as well as its whole subtree.
		/// </summary>
		public void SetUpAndDown(string PositionID,int MenuID)
		{
			SetUpward(PositionID,MenuID);
			SetDownward(PositionID,MenuID);
		}
		/// <summary>
		/// Writes no log, and deleting a pair that is not present changes nothing.
		/// </summary>
		public void UnSetOne(string PositionID,string MenuID)
		{
			SqlCommand sqlcmd=new SqlCommand();
			sqlcmd.Connection=sqlConnection1;
			sqlcmd.CommandText="DELETE FROM 基础信息_岗位菜单 WHERE (岗位编号 = @PositionID"+
				") AND (菜单编号 = @MenuID)";
			sqlcmd.Parameters.AddWithValue("@PositionID",PositionID);
			sqlcmd.Parameters.AddWithValue("@MenuID",MenuID);
			sqlcmd.ExecuteNonQuery();
		}
		/// <summary>
		/// Revokes the menu and its whole subtree but leaves ancestors linked, since they may still
		/// serve other granted menus.
		/// </summary>
		public void UnSetDownward(string PositionID,string MenuID)
		{
			UnSetOne(PositionID,MenuID);
			int i;
			int[] SubMenus=DBUtil.GetSubMenu(Int32.Parse(MenuID));
			if(SubMenus!=null)
			{
				for(i=0;i<=SubMenus.GetUpperBound(0);i++)
				{
					UnSetDownward(PositionID,SubMenus[i].ToString());
				}
			}
		}
		/// <summary>
		/// Called only from Page_Load after it has checked that Session["EventArg"] is set;
		/// EventArg is the menu id chosen in the top frame.
		/// </summary>
		public void Setup()
		{
			int i;
			string EventArg=Session["EventArg"].ToString();

			sqlConnection1.Open();
			if(Session["CheckBoxes"]==null)
			{
				return;
			}
			// Rows are matched to the saved array by index, which holds only if the grid has the
			// same rows in the same order as when the array was saved.
			for(i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
			{
				CheckBox MyCheckBox=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[1].Controls[0];
				if(MyCheckBox.Checked!=((bool[])Session["CheckBoxes"])[i])
				{
					if(MyCheckBox.Checked)
					{
						// A row that turns ticked was unticked at load, and Page_Load then
						// replaced its link cell with the plain "id,name" text, so the id is
						// parsed from the cell text.
						SetUpAndDown(GetID(DataGridPro1.theDataGrid.Items[i].Cells[0].Text),Int32.Parse(EventArg));
					}
					else
					{
						// A row ticked at load may keep its hyperlink when the menu has no
						// submenus, or may have become plain text; an empty link text sends the id
						// lookup to the cell text.
						HyperLink MyHyperLink=(HyperLink)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0];
						if(MyHyperLink.Text==null || MyHyperLink.Text=="")
						{
							UnSetDownward(GetID(DataGridPro1.theDataGrid.Items[i].Cells[0].Text),EventArg);
						}
						else
						{
							UnSetDownward(GetID(MyHyperLink.Text),EventArg);
						}
					}
				}
			}
			sqlConnection1.Close();
		}

		/// <summary>
		/// Returns the text before the first comma, e.g. "0012,Clerk" gives "0012". Text without a
		/// comma gives "".
		/// </summary>
		private string GetID(string CellText)
		{
			int MyPoint=CellText.IndexOf(',');
			if(MyPoint==-1)
			{
				return "";
			}
			return CellText.Substring(0,MyPoint);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath +"/PleaseLogin.aspx");
				Response.End();
			}
			string gridsql;
			SqlDataReader MyReader;
			SqlCommand sqlcmd=new SqlCommand();
			sqlcmd.Connection=sqlConnection1;
			if(!IsPostBack)
			{
				// Clears state from earlier use so a stale Event or CheckBoxes cannot make a later
				// postback run Setup.
				Session.Remove("Event");
				Session.Remove("EventArg");
				Session.Remove("MenuID");
				Session.Remove("CheckBoxes");
			
				// The second column joins id and name, so the link text shows both and GetID can
				// recover the id.
				gridsql="select 岗位编号,岗位编号+','+岗位名称 as 岗位名称 from 基础信息_岗位编号";
				sqlcmd.CommandText=gridsql;
				

				sqlConnection1.Open();
			
				MyReader=sqlcmd.ExecuteReader();
				DataGridPro1.DataSource=MyReader;
				DataGridPro1.DataBind();
				MyReader.Close();

                // Without a menu chosen, checkboxes are disabled and links flattened to text, so
                // nothing can be edited.
                if(Request["MenuID"]==null || Request["MenuID"]=="")
                {
					for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
					{
                        CheckBox MyCheckBox=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[1].Controls[0];
						MyCheckBox.Enabled=false;
						DataGridPro1.theDataGrid.Items[i].Cells[0].Text=((HyperLink)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0]).Text;
					}
				}
				else
				{
					// Only for a menu without submenus do ticked rows keep a clickable link.
					bool bHasMenu=DBUtil.HasSubMenu(Request["MenuID"]);
					bool[] bCheckBoxes=new bool[DataGridPro1.theDataGrid.Items.Count];
					for(int i=0;i<DataGridPro1.theDataGrid.Items.Count;i++)
					{
						sqlcmd.CommandText="select 菜单编号,岗位编号 from 基础信息_岗位菜单 where 菜单编号=@MenuID and 岗位编号=@PositionID";
						sqlcmd.Parameters.Clear();
						sqlcmd.Parameters.AddWithValue("@MenuID",Request["MenuID"]);
						sqlcmd.Parameters.AddWithValue("@PositionID",GetID(((HyperLink)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0]).Text));
						
						MyReader=sqlcmd.ExecuteReader();
                        CheckBox MyCheckBox=(CheckBox)DataGridPro1.theDataGrid.Items[i].Cells[1].Controls[0];
					
						if(MyReader.Read())
						{
							MyCheckBox.Checked=true;
							// The URL format has no {0} placeholder, so the link holds the fixed
							// "...?PositionID=" string; appending the id completes it. For
							// example, "0012,Clerk" gives "...PositionID=0012".
							if(!bHasMenu)
							{
								((HyperLink)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0]).NavigateUrl+=
									GetID(((HyperLink)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0]).Text);
							}
							else
							{
								DataGridPro1.theDataGrid.Items[i].Cells[0].Text=((HyperLink)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0]).Text;
							}
						}
						else
						{
							MyCheckBox.Checked=false;
							DataGridPro1.theDataGrid.Items[i].Cells[0].Text=((HyperLink)DataGridPro1.theDataGrid.Items[i].Cells[0].Controls[0]).Text;
						}
						MyCheckBox.Enabled=true;
						
						MyReader.Close();
						// Holds the state at load time, which Setup later compares against to find
						// changed rows.
						bCheckBoxes[i]=MyCheckBox.Checked;
					}
                    sqlConnection1.Close();
					Session["CheckBoxes"]=bCheckBoxes;
                    Session.Add("MenuID",Request["MenuID"]);
					
					// Submitting the top frame makes it run Page_Load again, where it enables its
					// Setup button now that Session["MenuID"] is set.
					JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].sys_jobmenu_top");   

					return;
				}
				sqlConnection1.Close();
				
			}
			else
			{
				// Event and EventArg are written by the top frame's toolbar handler just before it
				// submits this form.
				if(Session["Event"]!=null)
				{
					switch (Session["Event"].ToString())
					{
						case "Setup":
							if(Session["EventArg"]==null)
							{
								JSUtil.Alert(this,"没选定菜单！");
								return;
							}
							Setup();
							Session.Remove("Event");
							// Reloads by GET with the same MenuID, so the ticks and
							// Session["CheckBoxes"] are rebuilt from the saved links.
							JSUtil.ExecuteBlock(this,"window.location=\"sys_jobmenu_main.aspx?MenuID="+HttpUtility.UrlEncode(Session["EventArg"].ToString())+"\"");
							break;
					}
				}
			
			}
		}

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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new System.EventHandler(this.sys_jobmenu_main_Init);

		}

		/// <summary>
		/// The column order matters: all grid code reads the link from Cells[0] and the checkbox
		/// from Cells[1].
		/// </summary>
		private void sys_jobmenu_main_Init(object sender, System.EventArgs e)
		{
			HyperLinkColumn MyHlc=new HyperLinkColumn();
			MyHlc.HeaderText="岗位名称";
			MyHlc.DataTextField="岗位名称";
			MyHlc.DataNavigateUrlField="岗位名称";
			MyHlc.DataNavigateUrlFormatString="/brametra/BaseInfo/UserManage/sys_jobmenu_top.aspx?PositionID=";
			MyHlc.HeaderStyle.Wrap=false;
			MyHlc.ItemStyle.Wrap=false;
			MyHlc.Target="frame_top";
            this.DataGridPro1.theDataGrid.Columns.AddAt(0,MyHlc);

			TemplateColumn MyTlc=new TemplateColumn();
			MyTlc.HeaderText="显示";
			MyTlc.ItemTemplate=new TemplateCheckBox();
			this.DataGridPro1.theDataGrid.Columns.AddAt(1,MyTlc);

			this.DataGridPro1.bAllowSelection=false;
			// A page size this large keeps every row on one page, so row indices line up with the
			// saved tick array.
			this.DataGridPro1.PageSize=100000;
			this.DataGridPro1.Align=DataGridPro.GridAlign.Full;
		}

		/// <summary>
		/// Gives each grid row a checkbox with the ID "ckSet"; the ckSet field keeps only the one
		/// created last.
		/// </summary>
		private class TemplateCheckBox: System.Web.UI.ITemplate
		{

			public CheckBox ckSet;
                            
			public void InstantiateIn(System.Web.UI.Control container)
			{
				ckSet=new CheckBox();
				ckSet.ID="ckSet";
                container.Controls.Add(ckSet);
			}

		}
	}
}
