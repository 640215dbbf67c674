/*
 * Copies every child row of one parent structure, the source shown in TextBox2-5, under the target
 * material in TextBox1, replacing any children the target already has. Saving takes two round
 * trips: the toolbar click validates the target, starts a scrolling progress message in the
 * sibling "friend" frame, sets ViewState["Save"] and resubmits, and the next Page_Load runs Save.
 * Save loads every parent-child edge, refuses copies that would create a cycle, deletes the
 * target's old rows, then streams source rows through CopyTo into InsertTo. Session keys carry the
 * source, the picked target and the refresh code.
 */
using System;

namespace brametra.ProductData.BillOfMaterials
{
	/// <summary>
	/// Summary description for bomedit_copy_frame.
	/// </summary>
	public class bomedit_copy_frame : System.Web.UI.Page
	{
		/// <summary>
		/// Both connections use the BrametraSqlConnectionString app setting; each method opens one
		/// around a single command and closes it again rather than holding it across the request.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection1= new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		/// <summary>
		/// A second connection is needed because CopyTo keeps a DataReader open on sqlConnection1
		/// while InsertTo writes each row, and ADO.NET will not run another command on a connection
		/// with an open reader unless multiple active result sets are enabled.
		/// </summary>
		private System.Data.SqlClient.SqlConnection sqlConnection2= new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;

		/// <summary>
		/// GetMaterielnum_name selects the columns of 物料档案_基本档案 in exactly this order, reads field
		/// i by ordinal and labels it with ((ColName)i), so reordering members would pair captions
		/// with the wrong values.
		/// </summary>
		private enum ColName
		{			物料编号,
			物料名称,
			物料规格,
			物料序号,
			物料分类,
			商品代码,
			库存,
			控制,
			购制,
			低位代码,
			缺省仓库,
			帐本号,
			帐页号,
			计划员,
			采购员,
			保管员,
			基本备注
		}

		/// <summary>
		/// Ordinal i of each member is both the reader index in CopyTo's select list and the column
		/// name InsertTo writes, so that select list and this enum must stay in the same order; the
		/// member count sets how many fields are copied per row.
		/// </summary>
		private enum AddColName
		{			子项编号,
			构成数量,
			产品配制,
			结构状态,
			相关工序,
			图纸序号,
			生效日期,
			失效日期,
			备注说明
		}

		/// <summary>
		/// Loads code, name, spec and sequence of the material in Session["MaterielNumber_copy"]
		/// into TextBox2-5 and their tooltips; TextBox2 then serves as the source parent for CopyTo
		/// and CircleCheck. If no row matches, the boxes keep their previous text.
		/// </summary>
		private void SetLbl()
		{
			System.Data.SqlClient.SqlCommand sqlCommand1=new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="select 物料编号,物料名称,物料规格,物料序号 from  物料档案_基本档案 where 物料编号=@MaterielNumber ";
			sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@MaterielNumber",Session["MaterielNumber_copy"].ToString()));
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			if (sqlDataReader1.Read())
			{
				TextBox2.Text=sqlDataReader1[0].ToString();
				TextBox2.ToolTip=sqlDataReader1[0].ToString();
				TextBox3.Text=sqlDataReader1[1].ToString();
				TextBox3.ToolTip=sqlDataReader1[1].ToString();
				TextBox4.Text=sqlDataReader1[2].ToString();
				TextBox4.ToolTip=sqlDataReader1[2].ToString();
				TextBox5.Text=sqlDataReader1[3].ToString();
				TextBox5.ToolTip=sqlDataReader1[3].ToString();
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
		}


		/// <summary>
		/// Reads each child row of the source parent in TextBox2 and re-inserts it under the target
		/// in TextBox1 by calling InsertTo once per row while the reader is still open.
		/// </summary>
		private void CopyTo()
		{
			System.Data.SqlClient.SqlCommand sqlCommand1=new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="select 子项编号,构成数量,产品配制,结构状态,相关工序,图纸序号,生效日期,失效日期,备注说明 from 产品结构_结构文件 where 父项编号=@ParentNumber ";
			sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ParentNumber",TextBox2.Text.ToString().Trim()));
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			System.Collections.ArrayList thearraylist1=new System.Collections.ArrayList();
			while(sqlDataReader1.Read())
			{
				// The same list is reused for every row; InsertTo consumes it before the next
				// Read, so clearing it here is enough.
				thearraylist1.Clear();
				for (int i=0;i<Enum.GetNames(typeof(AddColName)).Length;i++)
				{
					thearraylist1.Add(sqlDataReader1[i].ToString().Trim());
				}
				InsertTo(thearraylist1);
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
		}

		private void InsertTo(System.Collections.ArrayList thearraylist1)
		{
			System.Data.SqlClient.SqlCommand sqlCommand1=new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=sqlConnection2;
			sqlConnection2.Open();
			string strsinsert="insert into 产品结构_结构文件(父项编号";
			string strsvalues=" values (@ParentNumber";
			sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ParentNumber",TextBox1.Text.ToString().Trim()));
			for (int i=0;i<Enum.GetNames(typeof(AddColName)).Length;i++)
			{
				if (thearraylist1[i].ToString().Trim().CompareTo("")!=0)
				{					
					strsinsert+="," + ((AddColName)i).ToString();
					// Parameter names carry the enum ordinal, so skipped fields leave gaps such as
					// @Value0 then @Value3, but names never collide.
					strsvalues+=",@Value" + i.ToString();
					sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@Value" + i.ToString(),thearraylist1[i].ToString().Trim()));
				}
			}
			strsinsert+=")";
			strsvalues+=")";
			sqlCommand1.CommandText=strsinsert + strsvalues;		
			try
			{
				sqlCommand1.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,68,null, string.Format("子项编号增加成功！（{0}，{1}）",
					TextBox1.Text.ToString().Trim(),thearraylist1[0].ToString().Trim()));	
			}
			catch (Exception ex)
			{
				// A failed row is reported and the exception goes no further, so CopyTo carries on
				// with the remaining rows.
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection2.Close();
				return;
			}
			sqlConnection2.Close();
		}


		/// <summary>
		/// True when the target code in TextBox1 exists in 物料档案_基本档案; the save handler refuses to
		/// copy onto a code that is not found there.
		/// </summary>
		private bool HaveExist()
		{
			bool bolr1=false;
			System.Data.SqlClient.SqlCommand sqlCommand1=new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="select 物料编号 from 物料档案_基本档案 where 物料编号=@MaterielNumber ";
			sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@MaterielNumber",TextBox1.Text.ToString().Trim()));
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{
				bolr1=true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();			
			return bolr1;
		}


		/// <summary>
		/// True when at least one structure row has strs1 as its parent; only the first row is
		/// read.
		/// </summary>
		private bool HaveChild(string strs1)
		{
			bool bolr1=false;
			System.Data.SqlClient.SqlCommand sqlCommand1=new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="select * from 产品结构_结构文件 where 父项编号=@ParentNumber ";
			sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ParentNumber",strs1));
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			if(sqlDataReader1.Read())
			{
				bolr1=true;
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();			
			return bolr1;
		}


		/// <summary>
		/// Removes every structure row whose parent is strs1 and logs it with code 68; a failure is
		/// shown to the user and the method returns normally.
		/// </summary>
		private void Delete(string strs1)
		{
			System.Data.SqlClient.SqlCommand sqlCommand1=new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="delete from 产品结构_结构文件 where 父项编号=@ParentNumber ";
			sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@ParentNumber",strs1));
			sqlConnection1.Open();
			try
			{
				sqlCommand1.ExecuteNonQuery();
				DBUtil.WriteLog(Session["uid"].ToString(),this.Request.UserHostAddress,68,null, string.Format("删除父项编号成功!（{0}）",strs1));
			}
			catch (Exception ex)
			{
				JSUtil.Alert(this,"更新数据库出错，请重新再试！" + ex.Message);
				sqlConnection1.Close();
			}
			sqlConnection1.Close();
		}

		/// <summary>
		/// Loads the whole structure table as two parallel lists: entry i of parentsid and entry i
		/// of childrenid together form one parent-child edge, both trimmed so later string
		/// comparisons match.
		/// </summary>
		private void LoadData1(ref System.Collections.ArrayList parentsid,ref System.Collections.ArrayList childrenid)
		{
			parentsid.Clear();
			childrenid.Clear();
			System.Data.SqlClient.SqlCommand sqlCommand1=new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="select 父项编号,子项编号 from 产品结构_结构文件";
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			while (sqlDataReader1.Read())
			{
				parentsid.Add(sqlDataReader1[0].ToString().Trim());
				childrenid.Add(sqlDataReader1[1].ToString().Trim());
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Depth-first collection of every descendant of strs into thearraylist. The loop walks
		/// parentsid backwards, jumping via LastIndexOf to the previous edge whose parent is strs;
		/// the Contains check avoids duplicates and stops recursion if the data already holds a
		/// loop.
		/// </summary>
		private void FindAllChild(string strs,ref System.Collections.ArrayList thearraylist,
			ref System.Collections.ArrayList parentsid,ref System.Collections.ArrayList childrenid)
		{
			for (int i=parentsid.Count-1;i>=0;i--)
			{
				string strschild="";
				// LastIndexOf searches from index i down to 0, and the loop's i-- then resumes the
				// search just below the edge found.
				i=parentsid.LastIndexOf(strs,i);
				if (i==-1)
				{break;}
				strschild=childrenid[i].ToString();
				if (thearraylist.Contains(strschild).Equals(false))
				{
					thearraylist.Add(strschild);				
					FindAllChild(strschild,ref thearraylist,ref parentsid,ref childrenid);
				}			
			}
		}

		/// <summary>
		/// Alerts and returns false when strsto is already a descendant of strsfrom. Example: edges
		/// A→B and B→C give A the descendants {B, C}; copying A's children under C would make C its
		/// own descendant and is refused, while copying under D passes.
		/// </summary>
		private bool CircleCheck(string strsfrom,string strsto,ref System.Collections.ArrayList parentsid,
			ref System.Collections.ArrayList childrenid)
		{
			System.Collections.ArrayList thearraylist1=new System.Collections.ArrayList();
			FindAllChild(strsfrom,ref thearraylist1,ref  parentsid,ref childrenid);
			if (thearraylist1.IndexOf(strsto)!=-1)
			{			
				JSUtil.Alert(this,"记录复制会引起循环调用，请重新检查！");
				return false;
			}
			return true;
		}

		/// <summary>
		/// The full edge list is read before anything is deleted, so the cycle check sees the
		/// structure as it stands. On success the target code goes into Session["myCopyRefresh"],
		/// the window's return value becomes "SubmitForm" and the window closes.
		/// </summary>
		private void Save()
		{
			System.Collections.ArrayList parentsid=new System.Collections.ArrayList();
			System.Collections.ArrayList childrenid=new System.Collections.ArrayList();
			LoadData1(ref parentsid,ref childrenid);
			if (!CircleCheck(TextBox2.Text.ToString().Trim().ToString(),TextBox1.Text.ToString().Trim().ToString(),
				ref parentsid,ref childrenid))
			{
				return;
			}		
			// the structure the user agreed to overwrite goes only once the loop check has passed
			if (HaveChild(TextBox1.Text.ToString().Trim()))
				Delete(TextBox1.Text.ToString().Trim());
			CopyTo();			
			Session.Add("myCopyRefresh",TextBox1.Text.ToString().Trim());
			JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");		
			JSUtil.CloseWindow(this);		
		}

		/// <summary>
		/// Returns a multi-line description of material thestrs with one "\nName:value\n" block per
		/// ColName field; the string starts with "\n" and stays just "\n" when the code is not
		/// found.
		/// </summary>
		private string GetMaterielnum_name(string thestrs)
		{
			string strsr1="\n";
			System.Data.SqlClient.SqlCommand sqlCommand1=new System.Data.SqlClient.SqlCommand();
			sqlCommand1.Connection=sqlConnection1;
			sqlCommand1.CommandText="select 物料编号,物料名称,物料规格,物料序号,物料分类,商品代码,库存,控制,购制,低位代码,缺省仓库,帐本号,帐页号,计划员,采购员,保管员,基本备注 from 物料档案_基本档案 where 物料编号=@MaterielNumber ";
			sqlCommand1.Parameters.Add(new System.Data.SqlClient.SqlParameter("@MaterielNumber",thestrs));
			sqlConnection1.Open();
			System.Data.SqlClient.SqlDataReader sqlDataReader1=sqlCommand1.ExecuteReader();
			while (sqlDataReader1.Read())
			{
				for (int i=0;i<Enum.GetNames(typeof(ColName)).Length;i++)
				{
					strsr1=strsr1 + "\n" + ((ColName)i).ToString() + ":" + string.Format("{0}",sqlDataReader1[i].ToString()) + "\n";
				}
			}
			sqlDataReader1.Close();
			sqlConnection1.Close();
			return strsr1;
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			if (!this.IsPostBack)
			{				
				// First request only: clear the save flag and the copy refresh key, and arm the
				// one-shot confirm guard.
				ViewState["Save"]=null;
				Session["CopyRefresh"]=null;
				ViewState["myconfirm"]="false";	
			}
			// Second half of the save handshake: the resubmitted form arrives with the flag set,
			// and clearing it before Save makes the save run once; the startup script then stops
			// the friend frame's timer and hides its progress field.
			if (ViewState["Save"]!=null && (int)ViewState["Save"]==1)
			{
				ViewState["Save"]=null;
				Save();
				JSUtil.ExecuteStartup(this,"clearInterval(parent.frames[\"friend\"].bomedit_friend.document.all.timerID);parent.frames[\"friend\"].bomedit_friend.document.all.schedule.style.display=\"none\";");
			}
		
			if (Session["MaterielNumber_copy"]!=null)//如果是从物料编码栏选的
			{
				// The source is loaded once and the session key cleared, so later postbacks keep
				// what TextBox2-5 already hold instead of reloading.
				SetLbl();		
				Session["MaterielNumber_copy"]=null;
			}
			// Double-clicking the target box runs the client-side SelectMateriel function.
			TextBox1.Attributes.Add("OnDblClick","SelectMateriel()");
			if (Session["main1SelectMateriel"]!=null)//如果是选物料的
			{
				TextBox1.Text=Session["main1SelectMateriel"].ToString();
				Session["main1SelectMateriel"]=null;
			}
			else if(Request.QueryString["Event"]!=null)//如果是Javascript
				if (Request.QueryString["Event"].ToString()=="confirm")//如果确认要复制
				{
					// The guard lets the confirmed path start the handshake only once: after
					// resubmitting it is set to "true", so a postback whose query string still has
					// Event=confirm does not start it again.
					if (ViewState["myconfirm"]!=null)
					{
						if (ViewState["myconfirm"].ToString()=="false")
						{
							// Same steps as the unconfirmed path in Toolbar1_ButtonClick: set the
							// flag, scroll the message in the friend frame every 150 ms, then
							// resubmit this frame so Page_Load runs Save.
							ViewState["Save"]=1;
					
							string myscript;
							myscript=" var strs=\"正在进行结构嵌套检查······\"; var seq=0; ";
							// Each tick of scroll shows one more character of the message and
							// wraps back to the first character after the last.
							myscript+="function scroll() { msg=strs.substring(0,seq+1); parent.frames[\"friend\"].bomedit_friend.document.all.schedule.value=msg; seq++; if(seq>=strs.length) seq=0;} ";

							JSUtil.ExecuteStartup(this,"parent.frames[\"friend\"].bomedit_friend.document.all.schedule.value=\"正在进行结构嵌套检查······\";parent.frames[\"friend\"].bomedit_friend.document.all.timerID=setInterval('scroll()',150);" + myscript);
							JSUtil.ExecuteStartup(this,"parent.frames[\"friend\"].bomedit_friend.document.all.schedule.style.display=\"\";");
	
							JSUtil.SubmitForm(this,"parent.frames[\"main\"].bomedit_copy_frame");					
							ViewState["myconfirm"]="true";
						}
					}
				}
		}

	
		#region Web Form Designer generated code
		override protected void OnInit(System.EventArgs e)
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.bomedit_copy_frame_PreRender);

		}
		#endregion

		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			// Every toolbar action requires a non-empty Session["uid"]; otherwise the browser is
			// sent to PleaseLogin.aspx.
			if (Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
				return;
			}
			
			// Buttons are told apart by the sender's ToString text, "ToolbarButton - " followed by
			// the button id.
			if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseWindow(this);
			}
			else if (sender.ToString()=="ToolbarButton - btnHelp")
			{
				// Help is sought in order: a static page under help, then a help entry reported by
				// DBUtil.IsHelpExists, then message 1400 from ZenberiaDataBase.
				if (System.IO.File.Exists(Server.MapPath(Request.ApplicationPath) + "\\help\\ProductData\\BillOfMaterials\\bomedit.htm"))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/ProductData/BillOfMaterials/bomedit.htm",250);
				}
				else if (DBUtil.IsHelpExists("ProductData/BillOfMaterials/bomedit.aspx"))
				{
					JSUtil.OpenIEWindowRight(this,"../../CommonPage/Help.aspx?FileName=ProductData/BillOfMaterials/bomedit.aspx",250);
				}
				else
				{
					ZenberiaDataBase myhexiedatabase;
					myhexiedatabase=new ZenberiaDataBase();
					JSUtil.Alert(this,myhexiedatabase.Info(1400));
				}
			}
			else if(sender.ToString()=="ToolbarButton - btnSave")
			{
				// Checks run in order: empty target, unknown target, then existing children; the
				// last asks the user through JSUtil.Confirm with a URL carrying Event=confirm,
				// which Page_Load handles, and stops here.
				if (TextBox1.Text.ToString().Trim()=="")
				{
					JSUtil.Alert(this,"物料编号不能为空！");
					return;
				}
				if (!HaveExist())
				{
					JSUtil.Alert(this,string.Format("物料编号（{0}）不存在！",TextBox1.Text.ToString().Trim()));
					return;
				}
				if (HaveChild(TextBox1.Text.ToString().Trim()))
				{
					JSUtil.Confirm(this,string.Format("要复制的物料{0}已有产品结构，是否要覆盖原产品结构？",TextBox1.Text.ToString().Trim()),
						"parent.frames[\"main\"].bomedit_copy_frame","bomedit_copy_frame.aspx?Event=confirm");
					return;
				}

				// The target has no children yet, so the handshake starts directly: flag,
				// scrolling progress message, resubmit.
				ViewState["Save"]=1;
					
				string myscript;
				myscript=" var strs=\"正在进行结构嵌套检查······\"; var seq=0; ";
				myscript+="function scroll() { msg=strs.substring(0,seq+1); parent.frames[\"friend\"].bomedit_friend.document.all.schedule.value=msg; seq++; if(seq>=strs.length) seq=0;} ";

				JSUtil.ExecuteStartup(this,"parent.frames[\"friend\"].bomedit_friend.document.all.schedule.value=\"正在进行结构嵌套检查······\";parent.frames[\"friend\"].bomedit_friend.document.all.timerID=setInterval('scroll()',150);" + myscript);
				JSUtil.ExecuteStartup(this,"parent.frames[\"friend\"].bomedit_friend.document.all.schedule.style.display=\"\";");
	
				JSUtil.SubmitForm(this,"parent.frames[\"main\"].bomedit_copy_frame");				

			}
		}

		/// <summary>
		/// Runs after Page_Load, so TextBox2 already holds the source loaded by SetLbl; on the
		/// first request Label7 gets a usage tip naming the source and Label8 the full record from
		/// GetMaterielnum_name.
		/// </summary>
		private void bomedit_copy_frame_PreRender(object sender, System.EventArgs e)
		{
			if (!this.IsPostBack)
			{
				this.Label7.ToolTip="\n操作指南◆把" + TextBox2.Text.ToString().Trim() + "的所有子项\n复制到您所指定的物料编号下\n";
				this.Label8.ToolTip=GetMaterielnum_name(TextBox2.Text.ToString().Trim().ToString());
			}
		}
	}
}
