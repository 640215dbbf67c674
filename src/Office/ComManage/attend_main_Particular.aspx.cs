/*
 * Shows one employee's clock-in and clock-out times for a single day. Page_Load takes the string
 * array in Session["thingNumber"], copies the department and employee names into the text boxes,
 * calls ShowAll, and then clears the entry. ShowAll first calls ListHead, which loads the shift
 * settings row into the shared Table field. It uses that row to decide how many of the six time
 * slots to show and how to label them. It then calls ShowAllAccount, which replaces Table with
 * that day's registrations and fills the time boxes in order.
 */
namespace brametra.Office.ComManage
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///	考勤统计
	/// </summary>
	public class attend_main_Particular : System.Web.UI.Page
	{
		protected string[] strShowFields;
		/// <summary>
		/// Holds the distinct accounts matched by ShowAllAccount's first query; only the first row
		/// is used.
		/// </summary>
		protected System.Data.DataTable Tablew=new System.Data.DataTable();


		/// <summary>
		/// Shared between methods: ListHead fills it with the shift settings, ShowAll reads that
		/// row, and ShowAllAccount then overwrites it with the day's registrations. ShowAll must
		/// therefore finish reading the settings before it calls ShowAllAccount.
		/// </summary>
		protected System.Data.DataTable Table=new System.Data.DataTable();


		protected System.Web.UI.WebControls.Label Label1;

		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtTime1;
		protected System.Web.UI.WebControls.TextBox txtTime2;
		protected System.Web.UI.WebControls.TextBox txtTime3;
		protected System.Web.UI.WebControls.TextBox txtTime4;
		protected System.Web.UI.WebControls.TextBox txtTime5;
		protected System.Web.UI.WebControls.TextBox txtTime6;
		protected System.Web.UI.WebControls.TextBox txtType1;
		protected System.Web.UI.WebControls.TextBox txtType2;
		protected System.Web.UI.WebControls.TextBox txtType3;
		protected System.Web.UI.WebControls.TextBox txtType4;
		protected System.Web.UI.WebControls.TextBox txtType5;
		protected System.Web.UI.WebControls.TextBox txtType6;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.TextBox txtTime;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// The defaults are set only on the first request; on postbacks the boxes keep their
			// view-state values.
			if (!IsPostBack)
			{
                txtTime1.Text="未登记";
                txtTime2.Text="未登记";
                txtTime3.Text="未登记";
                txtTime4.Text="未登记";
                txtTime5.Text="未登记";
                txtTime6.Text="未登记";
				txtType1.Text="";
				txtType2.Text="";
				txtType3.Text="";
				txtType4.Text="";
				txtType5.Text="";
				txtType6.Text="";
			}
			if (Session["thingNumber"]!=null)
                if (Session["thingNumber"].ToString()!="")
                {
                    // Index 0 is the department name and index 1 the employee name; ShowAllAccount
                    // also reads index 2 as the date, so the array needs at least three entries.
                    TextBox1.Text=((string[])Session["thingNumber"])[0].ToString();
                    TextBox2.Text=((string[])Session["thingNumber"])[1].ToString();
                    ShowAll();
                    // Cleared after use so that a later postback without a new hand-off does not
                    // repeat the lookup.
                    Session["thingNumber"]=null;
                }
                else
                {
                    TextBox1.Text="";
                    TextBox2.Text="";
                }

		}

        private void ListHead()
        {

            // Only the first row of the settings table is used, so it must hold at least one row.
            // Columns 9 to 14 hold the six registration types, and columns 3 to 8 supply the text
            // shown in parentheses in the slot labels.
            string strSql=" select * from 协同办公_排班设置 ";

            DBZenberia DBZenberia1 = new DBZenberia();
            DBZenberia1.ExecuteSelectCommand(strSql,"协同办公_排班设置");
            Table = DBZenberia1.theDataSet.Tables["协同办公_排班设置"];
            txtType1.Text=Table.Rows[0][9].ToString();
            txtType2.Text=Table.Rows[0][10].ToString();
            txtType3.Text=Table.Rows[0][11].ToString();
            txtType4.Text=Table.Rows[0][12].ToString();
            txtType5.Text=Table.Rows[0][13].ToString();
            txtType6.Text=Table.Rows[0][14].ToString();
        }

        private void ShowAll()
        {

            ListHead();

            //计算有多少次上下班登记
            int iResult=0;
            // The highest non-empty type column sets the slot count, checked from 14 down to 9.
            // For example, if 12 is the last filled column, iResult is 4 and slots 5 and 6
            // (Label7/txtTime5, Label8/txtTime6) are hidden. If none is filled, iResult stays 0.
            // In the label loop, slot 1 goes to Label3 with column 9 (where '1' becomes 上班 and '2'
            // becomes 下班) plus column 3 in parentheses.
            if((Table.Rows[0][14]!=null)&&(Table.Rows[0][14].ToString()!=""))
                iResult=6;
            else 
                if((Table.Rows[0][13]!=null)&&(Table.Rows[0][13].ToString()!=""))
            {
                iResult=5;
                Label8.Visible=false;
                txtTime6.Visible=false;
            }else 
                if((Table.Rows[0][12]!=null)&&(Table.Rows[0][12].ToString()!=""))
            {
                iResult=4;
                Label8.Visible=false;
                txtTime6.Visible=false;
                Label7.Visible=false;
                txtTime5.Visible=false;
            }
            else 
                if((Table.Rows[0][11]!=null)&&(Table.Rows[0][11].ToString()!=""))
            {
                iResult=3;
                Label8.Visible=false;
                txtTime6.Visible=false;
                Label7.Visible=false;
                txtTime5.Visible=false;
                Label6.Visible=false;
                txtTime4.Visible=false;
            }
            else 
                if((Table.Rows[0][10]!=null)&&(Table.Rows[0][10].ToString()!=""))
            {
                iResult=2;
                Label8.Visible=false;
                txtTime6.Visible=false;
                Label7.Visible=false;
                txtTime5.Visible=false;
                Label6.Visible=false;
                txtTime4.Visible=false;
                Label5.Visible=false;
                txtTime3.Visible=false;
            }
            else 
                if((Table.Rows[0][9]!=null)&&(Table.Rows[0][9].ToString()!=""))
            {
                iResult=1;
                Label8.Visible=false;
                txtTime6.Visible=false;
                Label7.Visible=false;
                txtTime5.Visible=false;
                Label6.Visible=false;
                txtTime4.Visible=false;
                Label5.Visible=false;
                txtTime3.Visible=false;
                Label4.Visible=false;
                txtTime2.Visible=false;
            }


            //在表头增加排班设置
            for(int i=0;i<iResult;i++)
            {
                ((Label)this.Page.FindControl("Label"+(i+3).ToString()))
                    .Text=(Table.Rows[0][(i+9)].ToString().Replace("1","  上班").Replace("2","  下班")+"("+Table.Rows[0][(i+3)].ToString()+")");
            }

            // Called last because it replaces Table, which the header labels above were read from.
            ShowAllAccount();


        }


        private void ShowAllAccount()
        {

            // The date is cut to a short date string and bracketed with 00:00:00 and 23:59:59. The
            // SQL compares with strict < and >, so registrations at exactly those two instants are
            // not matched.
            string thedate=DateTime.Parse(((string[])Session["thingNumber"])[2].ToString()).ToShortDateString();
            DateTime thedate1=DateTime.Parse(thedate.ToString()+" 00:00:00");
            DateTime thedate2=DateTime.Parse(thedate.ToString()+" 23:59:59");
            // Finds the account of the employee with this name in this department who has at least
            // one registration that day; single quotes in both names are doubled before they are
            // inserted.
            string strSql="select distinct 基础信息_员工编号.用户帐号";
            strSql+="  from  协同办公_上下班登记,基础信息_员工编号,基础信息_部门编号 ";
            strSql+=" where 基础信息_员工编号.用户帐号=协同办公_上下班登记.用户帐号 ";
            strSql+=" and 基础信息_员工编号.部门编号=基础信息_部门编号.部门编号";
            strSql+=string.Format(" and 基础信息_员工编号.员工姓名='{0}'",((string[])Session["thingNumber"])[1].ToString().Replace("'","''"));
            strSql+=string.Format(" and 基础信息_部门编号.部门名称='{0}'",((string[])Session["thingNumber"])[0].ToString().Replace("'","''"));
            strSql+=string.Format(" and 协同办公_上下班登记.上下班登记时间<'{0}'",thedate2.ToString());
            strSql+=string.Format(" and 协同办公_上下班登记.上下班登记时间>'{0}'",thedate1.ToString());

            DBZenberia DBZenberia1 = new DBZenberia();
            DBZenberia1.ExecuteSelectCommand(strSql,"销售订单_地区商品");
            Tablew = DBZenberia1.theDataSet.Tables["销售订单_地区商品"];

			// No matching account means no registrations that day, so the time boxes keep whatever
			// they already hold.
			if (Tablew.Rows.Count<1)  return;


            //检索本次上下班登记序列
            strSql="select 上下班登记次序,上下班登记时间 ";
            // If several accounts share the same name and department, only the first is used.
            strSql+=string.Format(" from 协同办公_上下班登记 where 用户帐号='{0}'",Tablew.Rows[0][0].ToString());
            strSql+=string.Format(" and 协同办公_上下班登记.上下班登记时间<'{0}'",thedate2.ToString());
            strSql+=string.Format(" and 协同办公_上下班登记.上下班登记时间>'{0}'",thedate1.ToString());
            // Ordering by 上下班登记次序 makes the n-th registration land in the n-th time box.
            strSql+=" order by 上下班登记次序"; 

            DBZenberia DBZenberia2 = new DBZenberia();
            DBZenberia2.ExecuteSelectCommand(strSql,"销售订单_地区商品");
            Table = DBZenberia2.theDataSet.Tables["销售订单_地区商品"];

            if (Table.Rows.Count<1)  return;


            // Each row goes to txtTime(i+1) and keeps only the text after the first space, so a
            // value with a date part followed by 08:30:00 shows 08:30:00. At most six rows can be
            // placed, one per txtTime box.
            for(int i=0;i<Table.Rows.Count;i++)
            {
                ((TextBox)this.Page.FindControl("txtTime"+(i+1).ToString()))
                    .Text=Table.Rows[i][1].ToString().Substring (Table.Rows[i][1].ToString().IndexOf(' ')+1);
            }
            // The date part is the text before the first space of the first registration's time.
            txtTime.Text=Table.Rows[0][1].ToString().Split(' ')[0];
        }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent wires Page_Load before base.OnInit runs.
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
