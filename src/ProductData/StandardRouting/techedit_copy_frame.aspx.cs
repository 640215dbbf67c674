/*
 * Copies the routing of one materiel to another: the source number arrives in
 * Session["MaterielNumber"] and fills TextBox2–TextBox5, and the target number is typed or picked
 * into TextBox1. Saving runs Check, which validates the target and then either asks whether to
 * overwrite an existing routing (that path reloads with Add=true) or sets Session["directadd"] and
 * resubmits. On that next load, Page_Load runs the copy chain: DeletePhase when overwriting, then
 * AddTech, AddPhase, AddTool, AddMeasure and AddDie in that order. The last three look up the
 * target phase rows that AddPhase has just inserted, so they must come after it.
 * Session["CopyArgGX"], when set, limits the copied phases to one 工序类型.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.Shared;


namespace brametra.ProductData.StandardRouting
{
	public class techedit_copy_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.TextBox TextBox4;
		protected System.Web.UI.WebControls.TextBox TextBox5;
		protected System.Web.UI.WebControls.Label Label6;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
 
		/// <summary>
		/// All three connections use the same connection string. Separate connections let one
		/// reader stay open on sqlConnection1 while per-row commands run on sqlConnection2.
		/// sqlConnection3 is used only by AddTech.
		/// </summary>
		SqlConnection sqlConnection1 =new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);	
		SqlConnection sqlConnection2 =new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);	
        SqlConnection sqlConnection3 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);	
 

		/// <summary>
		/// The order must match the column list of AddPhase's select. The loop there casts the
		/// column index to this enum to decide how each value is bound, so reordering either side
		/// changes how every column is written.
		/// </summary>
		private enum GYColName
		{
			分类编号,
			工序类型,
			工序号,
			工序名称,
			工序内容,
			相关信息,
			工作中心编号,
			生产设备编号,
			配备人数,
			准备工时,
			单件工时,
			单件机时,
			记数点,
			质量控制点,
			选择选项,
			产品配制,
			备注
		}

		/// <summary>
		/// Index 0 is 物料编号, and AddTech's select omits it. AddTech therefore loops i from 1 and
		/// reads reader column i-1, so the enum name at i is the column being copied.
		/// </summary>
		private enum eMaterielTabelColName
		{
			物料编号,
			物料名称,
			物料规格,
			物料序号,
			物料分类,
			商品代码,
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






		/// <summary>
		/// Fills TextBox2–TextBox5 with 物料编号, 物料名称, 物料规格 and 物料序号 of the materiel in
		/// Session["MaterielNumber"]. Page_Load calls it only when that session value is non-null.
		/// If no row matches, the boxes keep their previous text.
		/// </summary>
		private void SetLbl()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection =sqlConnection1;	
			sqlCommand1.CommandText = "select 物料编号,物料名称,物料规格,物料序号 from  物料档案_基本档案 where 物料编号=@MaterielNumber ";
			sqlCommand1.Parameters.AddWithValue("@MaterielNumber",Session["MaterielNumber"].ToString());
			sqlConnection1.Open(); 
			SqlDataReader dr1 = sqlCommand1.ExecuteReader();
			if(dr1.Read())
			{
				this.TextBox2.Text = dr1[0].ToString();
				this.TextBox3.Text = dr1[1].ToString();
				this.TextBox4.Text = dr1[2].ToString();
				this.TextBox5.Text = dr1[3].ToString();
			}
			dr1.Close();
			sqlConnection1.Close();
		}


		/// <summary>
		/// Returns true as soon as one 工艺路线_工艺文件 row exists for the trimmed target number in
		/// TextBox1. It opens and closes sqlConnection2 itself, so it can run while Check holds
		/// sqlConnection1 open.
		/// </summary>
		bool HaveTech()
		{
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection =sqlConnection2;	
			sqlCommand1.CommandText = "select * from 工艺路线_工艺文件 where 物料编号=@TargetNumber";
			sqlCommand1.Parameters.AddWithValue("@TargetNumber",this.TextBox1.Text.ToString().Trim());
			sqlConnection2.Open(); 
			SqlDataReader dr1 = sqlCommand1.ExecuteReader();
			if(dr1.Read())
			{
				dr1.Close();
				sqlConnection2.Close();
				return true;
			}
			dr1.Close();
			sqlConnection2.Close();
			return false;
		}

	   /// <summary>
	   /// Copies the source's 物料档案_基本档案 fields onto the target's row. It reads them with a select,
	   /// then reuses the same command and its parameters for one update built from the non-empty
	   /// values. A failed update shows an alert and returns without throwing.
	   /// </summary>
	   void AddTech()
		{
			string valuesID="";				


			SqlCommand sqlCommand3 = new SqlCommand();
			sqlCommand3.Connection =sqlConnection3;	
			sqlConnection3.Open();
			sqlCommand3.CommandText="SELECT 物料名称, 物料规格, 物料序号, 物料分类, 商品代码, 库存, 控制, 购制, 低位代码, 帐本号, 帐页号, 计划员, 采购员, 保管员, 基本备注 FROM 物料档案_基本档案 WHERE (物料编号 = @MaterielNumber)";
			sqlCommand3.Parameters.AddWithValue("@MaterielNumber",this.TextBox2.Text.ToString());
			SqlDataReader dr2=sqlCommand3.ExecuteReader();
			if(dr2.Read())
			{
				// Example: if 物料名称 is "A", 物料规格 is empty and 低位代码 is 3, valuesID becomes
				// ",物料名称=@p1,低位代码=@p9". Empty source fields are left out, so the target keeps its
				// own value for them.
				for(int i=1;i<16;i++)
				{
					if(dr2[i-1].ToString()=="")
						continue;
					// Column 9 (低位代码) is bound with its reader value as is, keeping its database
					// type. Every other column is bound as a string.
					if (i==9)
					{
						valuesID+=","+(eMaterielTabelColName)i+"=@p"+i;
						sqlCommand3.Parameters.AddWithValue("@p"+i,dr2[i-1]);
						continue;
					}	
					valuesID+=","+(eMaterielTabelColName)i+"=@p"+i;
					sqlCommand3.Parameters.AddWithValue("@p"+i,dr2[i-1].ToString());
				}
			}
			dr2.Close();
			// When the source row is missing or all its fields are empty, no update runs and the
			// target record is left untouched.
			if (valuesID=="")	
				sqlConnection3.Close();
			else 
			{
				// Remove(0,1) drops the leading comma produced by the loop, giving
				// "物料名称=@p1,低位代码=@p9".
				sqlCommand3.CommandText=string.Format("update 物料档案_基本档案 set {0} where 物料编号=@TargetNumber",valuesID.Remove(0,1));
				sqlCommand3.Parameters.AddWithValue("@TargetNumber",this.TextBox1.Text.ToString().Trim());
				try
				{
					sqlCommand3.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
					sqlConnection3.Close();
					return;
				}
				sqlConnection3.Close();
			}
		}

		/// <summary>
		/// Validates the target number in TextBox1. It must exist in 物料档案_基本档案 with 购制 equal to
		/// "M". If the target already has a routing, it shows a confirm dialog whose accept path
		/// reloads this page with Add=true. Otherwise it flags a direct copy and resubmits the
		/// frame. Each failure shows an alert and returns false.
		/// </summary>
		bool Check()
		{
			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection =sqlConnection1;		
			sqlCommand.CommandText="select 物料编号,购制 from  物料档案_基本档案 where 物料编号=@TargetNumber ";
			sqlCommand.Parameters.AddWithValue("@TargetNumber",this.TextBox1.Text.ToString().Trim());
			sqlConnection1.Open(); 
			SqlDataReader dr = sqlCommand.ExecuteReader();
			if(dr.Read())
			{
				// The comparison is exact, so a value with different case or padding counts as not
				// "M".
				if(dr[1].ToString()!="M")
				{
					JSUtil.Alert(this,"您所添入的物料编号的物料不是自制件！");
					dr.Close();
					sqlConnection1.Close();
					return false;
				}
				else
				{
					// On the confirm path, nothing is copied now; the reader and connection are
					// closed after the branch and the method returns true.
					if(this.HaveTech())
					{
						JSUtil.Confirm(this,"要复制的物料已有工艺，是否要覆盖原工艺？","parent.frames[\"main\"].techedit_copy_frame","techedit_copy_frame.aspx?Add=true");
					}
					else
					{
						dr.Close();
						sqlConnection1.Close();

						// The flag is read and cleared by the next Page_Load, which then runs the
						// copy without any deletion.
						Session.Add("directadd","yes");
						JSUtil.SubmitForm(this,"parent.frames[\"main\"].techedit_copy_frame");
						return true;
					}
				}
			}
			else
			{
				JSUtil.Alert(this,"您所添入的物料编号不存在！");
				dr.Close();
				sqlConnection1.Close();
				return false;
			}
			dr.Close();
			sqlConnection1.Close();		
			return true	;
		}

		/// <summary>
		/// Builds an OR chain over the 自动编号 values of every target phase row. For ids 5 and 7 it
		/// returns "or 相关工序='5' or 相关工序='7' ". The result is empty when the target has no phases.
		/// </summary>
		string GetGX()
		{
			string ss="";
			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection =sqlConnection2;		
			sqlCommand.CommandText="select 自动编号 from 工艺路线_工艺文件 where 物料编号=@TargetNumber ";	
			sqlCommand.Parameters.AddWithValue("@TargetNumber",this.TextBox1.Text.ToString());
			sqlConnection2.Open();
			SqlDataReader dr = sqlCommand.ExecuteReader();
			while(dr.Read())
			{
				ss+="or 相关工序='"+dr[0].ToString()+"' ";
			}
			dr.Close();
			sqlConnection2.Close();
			return ss;
		}

		/// <summary>
		/// Clears the target's existing routing. It deletes the tool, gauge and die link rows whose
		/// 相关工序 points at the target's phases, then the phase rows themselves. The phase rows go
		/// last because GetGX reads them to find the child rows. Each delete that fails only
		/// alerts, and the next one still runs.
		/// </summary>
		void DeletePhase() 
		{
			SqlCommand sqlCommand =new SqlCommand();			
			sqlCommand.Connection=sqlConnection1;
			sqlConnection1.Open();
			if(GetGX()=="")
			{
				sqlConnection1.Close();
				return;
			}

			// Remove(0,2) strips the leading "or", turning "or 相关工序='5' or 相关工序='7' " into "
			// 相关工序='5' or 相关工序='7' ". GetGX is queried again for each delete, and the result stays
			// the same until the phase rows are removed.
			sqlCommand.CommandText=string.Format("delete  from 工艺路线_工序工具 where "+GetGX().ToString().Remove(0,2));
			try
			{
				sqlCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{				
				JSUtil.Alert(this,"删除工艺出错！"+ex.Message);
			}					

			sqlCommand.CommandText=string.Format("delete  from 工艺路线_工序量具 where "+GetGX().ToString().Remove(0,2));
			try
			{
				sqlCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{				
				JSUtil.Alert(this,"删除工艺出错！"+ex.Message);
			}			

			sqlCommand.CommandText=string.Format("delete  from 工艺路线_工序模具 where "+GetGX().ToString().Remove(0,2));
			try
			{
				sqlCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{				
				JSUtil.Alert(this,"删除工艺出错！"+ex.Message);
			}			

			// The phase rows are removed by target number only after all three link tables have
			// been cleared.
			sqlCommand.CommandText="delete  from 工艺路线_工艺文件 where 物料编号=@TargetNumber";
			sqlCommand.Parameters.AddWithValue("@TargetNumber",this.TextBox1.Text.ToString());
			try
			{
				sqlCommand.ExecuteNonQuery();
			}
			catch(Exception ex)
			{				
				JSUtil.Alert(this,"删除工艺出错！"+ex.Message);
			}
			sqlConnection1.Close();
		}

		string GetCMaterielGX()
		{
			string ss="";
			SqlCommand sqlCommand = new SqlCommand();
			sqlCommand.Connection =sqlConnection2;		
			sqlCommand.CommandText="select 自动编号 from 工艺路线_工艺文件 where 物料编号=@MaterielNumber ";	
			sqlCommand.Parameters.AddWithValue("@MaterielNumber",this.TextBox2.Text.ToString());
			sqlConnection2.Open();
			SqlDataReader dr = sqlCommand.ExecuteReader();
			while(dr.Read())
			{
				ss+="or 相关工序='"+dr[0].ToString()+"' ";
			}
			dr.Close();
			sqlConnection2.Close();
			return ss;
		}

		/// <summary>
		/// Copies each source phase row in 工艺路线_工艺文件 into a new row for the target. It streams the
		/// source rows on sqlConnection1 and inserts each one with its own command on
		/// sqlConnection2. Each column is bound according to its GYColName slot.
		/// </summary>
		void AddPhase()
		{
			SqlCommand sqlCommand =new SqlCommand();			
			sqlCommand.Connection=sqlConnection1;
			sqlConnection1.Open();	
			SqlCommand sqlCommand2;
			SqlDataReader dr;
			string valuesID="";
			string condition="";

			// When Session["CopyArgGX"] holds non-blank text, only phases of that 工序类型 are copied.
			// AddTool, AddMeasure and AddDie apply the same filter, so link rows follow only the
			// copied phases.
			if(Session["CopyArgGX"]!=null&&Session["CopyArgGX"].ToString().Trim()!="")
			{
				condition+=" and 工序类型=@CopyArgGX ";
				sqlCommand.Parameters.AddWithValue("@CopyArgGX",Session["CopyArgGX"].ToString());
			}
			sqlCommand.CommandText="select 分类编号,工序类型,工序号,工序名称,工序内容,相关信息,工作中心编号,生产设备编号,配备人数,准备工时,单件工时,单件机时,记数点,质量控制点,选择选项,产品配制,备注 from 工艺路线_工艺文件 where 物料编号=@MaterielNumber "+string.Format("{0}",condition);
			sqlCommand.Parameters.AddWithValue("@MaterielNumber",this.TextBox2.Text.ToString());
			dr=sqlCommand.ExecuteReader(); 	
			while(dr.Read())
			{			
				valuesID="";
				sqlCommand2=new SqlCommand();
				// Indices 0–16 map one-to-one to the selected columns. Numeric columns (工序号, 配备人数
				// and the three 工时 fields) are bound with their typed reader value, and empty
				// values in every column become the literal NULL.
				for(int i=0;i<17;i++)
				{
					if(((GYColName)i).ToString()=="工序号"||((GYColName)i).ToString()=="配备人数")
					{
						if(dr[i].ToString().Trim()=="")
							valuesID+=",NULL";
						else
						{
							valuesID+=",@p"+i;
							sqlCommand2.Parameters.AddWithValue("@p"+i,dr[i]);
						}
						continue;
					}
					// These two flag columns are written as the literals 1 or 0. Only "True",
					// "TRUE", "true" or "1" give 1, and any other non-empty text gives 0.
					if(((GYColName)i).ToString()=="质量控制点"||((GYColName)i).ToString()=="选择选项")
					{
						if(dr[i].ToString().Trim()=="")
							valuesID+=",NULL";
						else if(dr[i].ToString().Trim()=="True"||dr[i].ToString().Trim()=="TRUE"||dr[i].ToString().Trim()=="true"||dr[i].ToString().Trim()=="1")
							valuesID+=","+"1";
						else
							valuesID+=","+"0";
						continue;					
					}
					if(((GYColName)i).ToString()=="准备工时"||((GYColName)i).ToString()=="单件工时"||((GYColName)i).ToString()=="单件机时")
					{
						if(dr[i].ToString().Trim()=="")
							valuesID+=",NULL";
						else
						{
							valuesID+=",@p"+i;
							sqlCommand2.Parameters.AddWithValue("@p"+i,dr[i]);
						}
						continue;
					}

					if(dr[i].ToString().Trim()=="")
					{
						valuesID+=",NULL";
						continue;
					}		
					valuesID+=",@p"+i;
					sqlCommand2.Parameters.AddWithValue("@p"+i,dr[i].ToString());
				}

				sqlCommand2.Connection=sqlConnection2;
				sqlConnection2.Open();
				sqlCommand2.CommandText="insert into 工艺路线_工艺文件(物料编号,分类编号,工序类型,工序号,工序名称,工序内容,相关信息,工作中心编号,生产设备编号,配备人数,准备工时,单件工时,单件机时,记数点,质量控制点,选择选项,产品配制,备注) ";
				// Example: a row with 分类编号 "X", 工序号 10, 质量控制点 "true" and 备注 empty produces values
				// (@TargetNumber,@p0,…,@p2,…,1,…,NULL), with 物料编号 first as in the column list.
				sqlCommand2.CommandText+=string.Format(" values (@TargetNumber{0}) ",valuesID);
				sqlCommand2.Parameters.AddWithValue("@TargetNumber",this.TextBox1.Text.ToString());
				try
				{
					sqlCommand2.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
					sqlConnection2.Close();
					// A failed insert alerts, and the loop moves on to the next source phase
					// instead of stopping.
					continue;
				}
				sqlConnection2.Close();
			}				
			sqlConnection1.Close();
        
		}

		/// <summary>
		/// Copies tool links from the source's phases to the target. For each source link it finds
		/// the target phase with the same 工序号 and inserts a 工序工具 row with the same 顺序编号 and 工具编号,
		/// pointing 相关工序 at that target phase's 自动编号. It depends on AddPhase having already
		/// inserted the target phases.
		/// </summary>
		void AddTool()
		{
			string ss="";
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection =sqlConnection1;		
			SqlDataReader dr;		
			string condition="";

			if(Session["CopyArgGX"]!=null&&Session["CopyArgGX"].ToString().Trim()!="")
			{
				condition+=" and 工序类型=@CopyArgGX ";
				sqlCommand1.Parameters.AddWithValue("@CopyArgGX",Session["CopyArgGX"].ToString());
			}
			sqlCommand1.CommandText = "select  顺序编号,工序号,工具编号  from 工艺路线_工序工具,工艺路线_工艺文件 where 工艺路线_工序工具.相关工序=工艺路线_工艺文件.自动编号 and  物料编号=@MaterielNumber"+string.Format("{0}",condition);	
			sqlCommand1.Parameters.AddWithValue("@MaterielNumber",this.TextBox2.Text.ToString());
			sqlConnection1.Open();
			dr = sqlCommand1.ExecuteReader(); 						
			while(dr.Read()) 
			{
				SqlCommand sqlCommand2 =new SqlCommand();
				sqlCommand2.Connection =sqlConnection2;
				sqlConnection2.Open();

				// The match is made on 工序号 alone. If the target has several phases with the same
				// 工序号, the first row returned is used.
				sqlCommand2.CommandText = "select 自动编号 from 工艺路线_工艺文件 where 物料编号=@TargetNumber and 工序号=@PhaseNumber ";	
				sqlCommand2.Parameters.AddWithValue("@TargetNumber",this.TextBox1.Text.ToString().Trim());
				sqlCommand2.Parameters.AddWithValue("@PhaseNumber",dr[1]);
				SqlDataReader dr2=sqlCommand2.ExecuteReader();
				if(dr2.Read())
				{
					ss=dr2[0].ToString();
				}
				dr2.Close();
				sqlCommand2.CommandText="insert into 工艺路线_工序工具(顺序编号,相关工序,工具编号)  values (@SeqNumber,@RelatedPhase,@ItemNumber) ";			
				sqlCommand2.Parameters.AddWithValue("@SeqNumber",dr[0]);
				sqlCommand2.Parameters.AddWithValue("@RelatedPhase",ss);
				sqlCommand2.Parameters.AddWithValue("@ItemNumber",dr[2].ToString());
				try
				{
					sqlCommand2.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
					sqlConnection2.Close();
					continue;
				}
				sqlConnection2.Close();				
			}
			dr.Close();
			sqlConnection1.Close();
				

		}

		/// <summary>
		/// Works like AddTool but for 工艺路线_工序量具 and 量具编号, mapping each gauge link to the target
		/// phase with the same 工序号.
		/// </summary>
		void AddMeasure()
		{
			string ss="";
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection =sqlConnection1;		
			SqlDataReader dr;		
			string condition="";

			if(Session["CopyArgGX"]!=null&&Session["CopyArgGX"].ToString().Trim()!="")
			{
				condition+=" and 工序类型=@CopyArgGX ";
				sqlCommand1.Parameters.AddWithValue("@CopyArgGX",Session["CopyArgGX"].ToString());
			}
			sqlCommand1.CommandText = "select  顺序编号,工序号,量具编号  from 工艺路线_工序量具,工艺路线_工艺文件 where 工艺路线_工序量具.相关工序=工艺路线_工艺文件.自动编号 and  物料编号=@MaterielNumber"+string.Format("{0}",condition);	
			sqlCommand1.Parameters.AddWithValue("@MaterielNumber",this.TextBox2.Text.ToString());
			sqlConnection1.Open();
			dr = sqlCommand1.ExecuteReader(); 						
			while(dr.Read()) 
			{
				SqlCommand sqlCommand2 =new SqlCommand();
				sqlCommand2.Connection =sqlConnection2;
				sqlConnection2.Open();

				sqlCommand2.CommandText = "select 自动编号 from 工艺路线_工艺文件 where 物料编号=@TargetNumber and 工序号=@PhaseNumber ";	
				sqlCommand2.Parameters.AddWithValue("@TargetNumber",this.TextBox1.Text.ToString().Trim());
				sqlCommand2.Parameters.AddWithValue("@PhaseNumber",dr[1]);
				SqlDataReader dr2=sqlCommand2.ExecuteReader();
				if(dr2.Read())
				{
					ss=dr2[0].ToString();
				}
				dr2.Close();
				sqlCommand2.CommandText="insert into 工艺路线_工序量具(顺序编号,相关工序,量具编号)  values (@SeqNumber,@RelatedPhase,@ItemNumber) ";			
				sqlCommand2.Parameters.AddWithValue("@SeqNumber",dr[0]);
				sqlCommand2.Parameters.AddWithValue("@RelatedPhase",ss);
				sqlCommand2.Parameters.AddWithValue("@ItemNumber",dr[2].ToString());
				try
				{
					sqlCommand2.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
					sqlConnection2.Close();
					continue;
				}
				sqlConnection2.Close();				
			}
			dr.Close();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Works like AddTool but for 工艺路线_工序模具 and 模具编号, mapping each die link to the target phase
		/// with the same 工序号.
		/// </summary>
		void AddDie()
		{
			string ss="";
			SqlCommand sqlCommand1 = new SqlCommand();
			sqlCommand1.Connection =sqlConnection1;		
			SqlDataReader dr;		
			string condition="";

			if(Session["CopyArgGX"]!=null&&Session["CopyArgGX"].ToString().Trim()!="")
			{
				condition+=" and 工序类型=@CopyArgGX ";
				sqlCommand1.Parameters.AddWithValue("@CopyArgGX",Session["CopyArgGX"].ToString());
			}
			sqlCommand1.CommandText = "select  顺序编号,工序号,模具编号  from 工艺路线_工序模具,工艺路线_工艺文件 where 工艺路线_工序模具.相关工序=工艺路线_工艺文件.自动编号 and  物料编号=@MaterielNumber"+string.Format("{0}",condition);	
			sqlCommand1.Parameters.AddWithValue("@MaterielNumber",this.TextBox2.Text.ToString());
			sqlConnection1.Open();
			dr = sqlCommand1.ExecuteReader(); 						
			while(dr.Read()) 
			{
				SqlCommand sqlCommand2 =new SqlCommand();
				sqlCommand2.Connection =sqlConnection2;
				sqlConnection2.Open();

				sqlCommand2.CommandText = "select 自动编号 from 工艺路线_工艺文件 where 物料编号=@TargetNumber and 工序号=@PhaseNumber ";	
				sqlCommand2.Parameters.AddWithValue("@TargetNumber",this.TextBox1.Text.ToString().Trim());
				sqlCommand2.Parameters.AddWithValue("@PhaseNumber",dr[1]);
				SqlDataReader dr2=sqlCommand2.ExecuteReader();
				if(dr2.Read())
				{
					ss=dr2[0].ToString();
				}
				dr2.Close();
				sqlCommand2.CommandText="insert into 工艺路线_工序模具(顺序编号,相关工序,模具编号)  values (@SeqNumber,@RelatedPhase,@ItemNumber) ";			
				sqlCommand2.Parameters.AddWithValue("@SeqNumber",dr[0]);
				sqlCommand2.Parameters.AddWithValue("@RelatedPhase",ss);
				sqlCommand2.Parameters.AddWithValue("@ItemNumber",dr[2].ToString());
				try
				{
					sqlCommand2.ExecuteNonQuery();
				}
				catch(Exception ex)
				{
					JSUtil.Alert(this,"更新数据库出错，请重新再试！"+ex.Message);
					sqlConnection2.Close();
					continue;
				}
				sqlConnection2.Close();				
			}
			dr.Close();
			sqlConnection1.Close();
		}


		/// <summary>
		/// Each load does one of three things. It runs the overwrite copy when Add=true is in the
		/// query string, runs the direct copy when Session["directadd"] is "yes", or otherwise
		/// prepares the form for input. Source fields are loaded first in every case.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置初始化页的用户代码
			if (Session["MaterielNumber"]!=null)
			{
				this.SetLbl();
				// Clearing the key makes the source fields load only once; later postbacks keep
				// them through the text boxes.
				Session["MaterielNumber"]=null;
			}
			// This is reached from the confirm dialog in Check, so the target's old routing is
			// deleted before the copy.
			if(Request.QueryString["Add"]!=null&&Request.QueryString["Add"].ToString()=="true")
			{  
				DeletePhase();
				AddTech();
				AddPhase();
				AddTool();
				AddMeasure();
				AddDie();
				return;
			}
			// The flag is cleared after the copy so that a later load does not repeat it.
			if(Session["directadd"]!=null&&Session["directadd"].ToString()=="yes")
			{
				AddTech();
				AddPhase();
				AddTool();				
				AddMeasure();
				AddDie();	
				Session["directadd"]=null;
				return;
			}
			this.TextBox1.Attributes.Add("OnDblClick","SelectMateriel()");
			// Session["OKOK"] carries a materiel number back into TextBox1 and is consumed once.
			if(Session["OKOK"]!=null)
			{				
				TextBox1.Text=Session["OKOK"].ToString();
				Session["OKOK"]=null;
			}
		}

		#region Web 窗体设计器生成的代码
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		/// <summary>
		/// The button is identified by comparing sender.ToString() with fixed strings, so renaming
		/// a button's id stops its branch from matching.
		/// </summary>
		private void Toolbar1_ButtonClick (object sender, System.EventArgs e)
		
		{
			if (sender.ToString() == "ToolbarButton - btnExit") 
			{
                JSUtil.CloseWindow  (this);
			}
			if (sender.ToString() == "ToolbarButton - btnHelp") 
			{
                // A local help file under the application path is preferred. If it is missing, the
                // page falls back to help.aspx when DBUtil reports help exists, and otherwise
                // shows message 1400.
                string path=Server.MapPath(Request.ApplicationPath)+"\\help\\ProductData\\StandardRouting\\techedit.htm";
				if (System.IO.File.Exists(path))
				{
					JSUtil.OpenIEWindowRight(this,"../../help/ProductData/StandardRouting/techedit.htm",250);
				}
				else
				{					
					if(DBUtil.IsHelpExists("ProductData/StandardRouting/dtechedit.aspx"))
					{
						JSUtil.OpenIEWindowRight(this,"/brametra/help.aspx?FileName=ProductData/StandardRouting/techedit.aspx",250);
					}
					else
					{
						JSUtil.Alert(this,new ZenberiaDataBase().Info(1400));
					}
				}
			}
			if (sender.ToString() == "ToolbarButton - btnSave") 
			{				
				if(this.TextBox1.Text.ToString().Trim()=="")
				{
					JSUtil.Alert(this,"物料编号不能为空！");
					return ;
				}
				// The return value of Check is discarded; its alerts and redirects are the only
				// effect here.
				this.Check();
			}
		}	
	}
}
