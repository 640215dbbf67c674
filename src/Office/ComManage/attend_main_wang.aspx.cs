/*
 * Shows one employee's clock times for a single day in six label and text box pairs. Page_Load
 * takes the department, employee name and date from the session array Selection. ShowAll then
 * loads the schedule row through ListHead, hides the pairs beyond the number of configured shifts
 * and labels the rest. ShowAllAccount fills the time boxes from that day's records. The Table
 * field first holds the schedule and is then replaced by the clock records.
 */
using System; 
using System.Data; 
using System.Web.UI;
using System.Web.SessionState;
using brametra.CustomControl;

namespace brametra.Office.ComManage 
{
 public class attend_main_wang : System.Web.UI.Page 
 {
     protected System.Web.UI.HtmlControls.HtmlForm attend_main_;
    protected System.Data.DataTable Tablew = new DataTable();
    protected System.Data.DataTable Table = new DataTable();
	protected string[] strShowFields;					//显示列名


  
   protected System.Web.UI.WebControls.TextBox txtTime;
    protected System.Web.UI.WebControls.Label Label9;
    protected System.Web.UI.WebControls.Label Label8;
    protected System.Web.UI.WebControls.Label Label7;
    protected System.Web.UI.WebControls.Label Label6;
    protected System.Web.UI.WebControls.Label Label5;
    protected System.Web.UI.WebControls.Label Label4;
    protected System.Web.UI.WebControls.Label Label3;
   protected System.Web.UI.WebControls.TextBox txtType6;
    protected System.Web.UI.WebControls.TextBox txtType5;
    protected System.Web.UI.WebControls.TextBox txtType4;
    protected System.Web.UI.WebControls.TextBox txtType3;
    protected System.Web.UI.WebControls.TextBox txtType2;
    protected System.Web.UI.WebControls.TextBox txtType1;
    protected System.Web.UI.WebControls.TextBox txtTime6;
    protected System.Web.UI.WebControls.TextBox txtTime5;
    protected System.Web.UI.WebControls.TextBox txtTime4;
    protected System.Web.UI.WebControls.TextBox txtTime3;
    protected System.Web.UI.WebControls.TextBox txtTime2;
    protected System.Web.UI.WebControls.TextBox txtTime1;
    protected System.Web.UI.WebControls.TextBox TextBox2;
    protected System.Web.UI.WebControls.Label Label2;
    protected System.Web.UI.WebControls.TextBox TextBox1;
    protected System.Web.UI.WebControls.Label Label1;


   private void Page_Load(object sender, System.EventArgs e)
   {
    
           // The defaults apply only on the first request, so a box with no record reads 未登记; on a
           // postback the boxes keep their current text.
           if (!IsPostBack)
            {
                txtTime1.Text = "未登记";
                txtTime2.Text = "未登记";
                txtTime3.Text = "未登记";
                txtTime4.Text = "未登记";
                txtTime5.Text = "未登记";
                txtTime6.Text = "未登记";
                txtType1.Text = ""; 
                txtType2.Text = "";
                txtType3.Text = "";
                txtType4.Text = "";
                txtType5.Text = "";
                txtType6.Text = ""; 
            }
         
         
         
         if(Session["Selection"]!=null)
         {
             if(Session["Selection"].ToString()!="")
             {
                 // Index 0 is the department name, index 1 the employee name and index 2 the day
                 // to show, as ShowAllAccount reads them.
                 TextBox1.Text=((string[])Session["Selection"])[0].ToString();
                 TextBox2.Text=((string[])Session["Selection"])[1].ToString();
                 ShowAll();
                 // Cleared only after ShowAll, because ShowAll still reads the session array; the
                 // next load then skips the query.
                 Session["Selection"]=null;
             }
             else
             {
                 TextBox1.Text="";
                 TextBox2.Text="";
             }
         
         }
         
     }
    
        /// <summary>
        /// Copies schedule columns 9 to 14 of the first row into txtType1 to txtType6.
        /// </summary>
        private void ListHead()
        {
            string sSql = " select * from 协同办公_排班设置 ";
            DBZenberia theDB = new DBZenberia();
            theDB.ExecuteSelectCommand(sSql, "协同办公_排班设置");
            Table = theDB.theDataSet.Tables["协同办公_排班设置"];

            txtType1.Text = Table.Rows[0][9].ToString();
            txtType2.Text = Table.Rows[0][10].ToString();
            txtType3.Text = Table.Rows[0][11].ToString();
            txtType4.Text = Table.Rows[0][12].ToString();
            txtType5.Text = Table.Rows[0][13].ToString();
            txtType6.Text = Table.Rows[0][14].ToString();
        }

    private void ShowAll()
    {
        ListHead();
        int TI=0;        
        // Takes the last non-empty shift column among 9 to 14. Column 14 gives six shifts and
        // column 9 alone gives one; each step down hides one more label and time box pair from the
        // end.
        if (Table.Rows[0][14] != null && Table.Rows[0][14].ToString() != "")
        {
            TI = 6;                  
        }
        else if (Table.Rows[0][13] != null && Table.Rows[0][13].ToString() != "")
        {
            TI = 5;
            Label8.Visible = false;
            txtTime6.Visible = false;           
        }
        else if (Table.Rows[0][12] != null && Table.Rows[0][12].ToString() != "")
        {
            TI = 4;
            Label8.Visible = false;
            txtTime6.Visible = false;
            Label7.Visible = false;
            txtTime5.Visible = false;
                      
        }
        else if (Table.Rows[0][11] != null && Table.Rows[0][11].ToString() != "")
        {
            TI = 3;
            Label8.Visible = false;
            txtTime6.Visible = false;
            Label7.Visible = false;
            txtTime5.Visible = false;
            Label6.Visible = false;
            txtTime4.Visible = false;
        }
        else if (Table.Rows[0][10] != null && Table.Rows[0][10].ToString() != "")
        {
            TI = 2;
            Label8.Visible = false;
            txtTime6.Visible = false;
            Label7.Visible = false;
            txtTime5.Visible = false;
            Label6.Visible = false;
            txtTime4.Visible = false;
            Label5.Visible = false;
            txtTime3.Visible = false;
        }
        else if (Table.Rows[0][9] != null && Table.Rows[0][9].ToString() != "")
        {
            TI = 1;
            Label8.Visible = false;
            txtTime6.Visible = false;
            Label7.Visible = false;
            txtTime5.Visible = false;
            Label6.Visible = false;
            txtTime4.Visible = false;
            Label5.Visible = false;
            txtTime3.Visible = false;
            Label4.Visible = false;
            txtTime2.Visible = false;
        }

        // Label I+3 pairs with schedule columns I+9 and I+3. Example: column 12 set with 13 and 14
        // empty gives TI 4, so Label3 to Label6 take columns 9 to 12 and 3 to 6. With all six
        // empty, TI stays 0 and no label changes.
        for(int I=0;I<TI;I++)
        {
            ((System.Web.UI.WebControls.Label)this.Page.FindControl("Label" + (I + 3).ToString())).Text = Table.Rows[0][I+9].ToString().Replace("1","  上班").Replace("2", "  下班") + "(" + Table.Rows[0][I+3].ToString()+ ")";
        }
        
        ShowAllAccount();
        
   
    }

    private void ShowAllAccount()
    {
        string szBeijing;
       System.DateTime startTime,endTime;
        string sSql;
        DBZenberia theDB;
        // The session date string must parse as a DateTime, or Parse throws.
        DateTime Time=DateTime.Parse(((string[])Session["Selection"])[2].ToString());

		// The date is cut to its short form and rebuilt with 00:00:00 and 23:59:59 to bound the
		// day. The comparisons are strict, so times exactly on either bound are left out.
		szBeijing = String.Format("{0}", Time.ToShortDateString());
		startTime= DateTime.Parse(szBeijing.ToString() + " 00:00:00");
		endTime= DateTime.Parse(szBeijing.ToString() + " 23:59:59");
		sSql = "select distinct 基础信息_员工编号.用户帐号";
		sSql = sSql + "  from  基础信息_员工编号 left outer join 基础信息_部门编号 on (基础信息_员工编号.部门编号=基础信息_部门编号.部门编号),协同办公_上下班登记  ";
		sSql = sSql + " where 基础信息_员工编号.用户帐号=协同办公_上下班登记.用户帐号 ";
		sSql = sSql + String.Format(" and 基础信息_员工编号.员工姓名='{0}'", ((string[])Session["Selection"])[1].ToString().Replace("'", "''"));
		sSql = sSql + String.Format(" and 基础信息_部门编号.部门名称='{0}'", ((string[])Session["Selection"])[0].ToString().Replace("'", "''"));
        // Only accounts with a clock record inside the day qualify.
        sSql = sSql + String.Format(" and 协同办公_上下班登记.上下班登记时间<'{0}'", endTime.ToString());
		sSql = sSql + String.Format(" and 协同办公_上下班登记.上下班登记时间>'{0}'", startTime.ToString()) ;
            theDB = new DBZenberia();
			theDB.ExecuteSelectCommand(sSql, "销售订单_地区商品");
			
			Tablew = theDB.theDataSet.Tables["销售订单_地区商品"];
			// With no account having records that day, the time boxes stay unchanged.
			if(Tablew.Rows.Count < 1)
			{
				return;
			}
            sSql = "select 上下班登记次序,上下班登记时间 ";
            // Reads only the first matching account's records, limited to the same day and ordered
            // by check sequence.
            sSql = sSql + String.Format(" from 协同办公_上下班登记 where 用户帐号='{0}'", Tablew.Rows[0][0].ToString().Replace("'", "''"));
			sSql = sSql + String.Format(" and 协同办公_上下班登记.上下班登记时间<'{0}'", endTime.ToString());
			sSql = sSql + String.Format(" and 协同办公_上下班登记.上下班登记时间>'{0}'",startTime.ToString());
            sSql = sSql + " order by 上下班登记次序";
            theDB = new DBZenberia();
            theDB.ExecuteSelectCommand(sSql, "销售订单_地区商品");

            Table = theDB.theDataSet.Tables["销售订单_地区商品"];
			if(Table.Rows.Count < 1)
			{
				return;
			}
         for(int I=0;I<Table.Rows.Count;I++)
          {
              ((System.Web.UI.WebControls.TextBox)this.Page.FindControl("txtTime" +(I+1).ToString())).Text = Table.Rows[I][1].ToString().Split(' ')[1];
          }
          // The date part of the first record, the text before its first space, fills txtTime; the
          // boxes above take the part after it.
          txtTime.Text = Table.Rows[0][1].ToString().Split(' ')[0];
   }
   override protected void OnInit(EventArgs e)
   {
    InitializeComponent();
    base.OnInit(e);
   }
				
   private void InitializeComponent()
   {    
    this.Load += new System.EventHandler(this.Page_Load);
   
   }
 }
}
