/*
 * Drives four lookup panels inside a tab-strip multi-page and keeps the "main" frame's query_main
 * form in step with them. For each panel it fills the descriptive boxes (material name, standard,
 * provider short name) from the database. It then runs a query to see whether any row matches the
 * panel's input. When one does, the exact SQL text is stored in session under a panel-numbered key
 * and query_main is submitted plainly; otherwise query_main is submitted with a nodateN flag.
 * Page_Load picks the panel either from picker selections left in session (with dblclickedid
 * naming the box) or from myonchangeN query-string flags.
 */
using System;
using brametra.CustomControl;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using Microsoft.Web.UI.WebControls;

namespace brametra.Purchase.Quaere
{
    /// <summary>
    /// Summary description for query_middle.
    /// </summary>
    public class query_middle : System.Web.UI.Page
    {
        protected Microsoft.Web.UI.WebControls.TabStrip TabStrip1;
        protected Microsoft.Web.UI.WebControls.MultiPage MultiPage1;
        /// <summary>
        /// One connection is shared by every lookup on the page, and each helper opens and closes
        /// it around a single reader, so the helpers must run one after another; opening it while
        /// already open throws.
        /// </summary>
        SqlConnection sqlConnection1 = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Joins inquiry rows to provider records for the material typed in txtMaterial, keeping
        /// only rows whose 序号 is 1, and returns true if at least one row comes back. The SQL text
        /// is handed back through strs whether or not rows exist, so the caller can store it for
        /// the main frame to reuse.
        /// </summary>
        private bool HaveData1(ref string strs)
        {
            bool flag=false;
            SqlDataReader myreader;
            SqlCommand mycommand=new SqlCommand();
            mycommand.Connection=this.sqlConnection1;
            // The material code is trimmed and each single quote is doubled so it stays inside the
            // quoted literal; for example A'1 is written as 'A''1'.
            mycommand.CommandText=String.Format("SELECT 采购进货_询价子表.供应商, 基础信息_供应商档案.供应商简称,采购进货_询价子表.单价, 采购进货_询价子表.有效时间, 采购进货_询价子表.询价时间, 采购进货_询价子表.货币名称,采购进货_询价子表.税率, 采购进货_询价子表.含税单价 FROM 采购进货_询价子表,基础信息_供应商档案 WHERE  采购进货_询价子表.供应商 = 基础信息_供应商档案.供应商编号 and 采购进货_询价子表.物料编号='{0}' AND 采购进货_询价子表.序号=1",((TextBox)(this.MultiPage1.FindControl("txtMaterial"))).Text.ToString().Trim().Replace("'","''"));
            strs = mycommand.CommandText;

            this.sqlConnection1.Open();
            myreader=mycommand.ExecuteReader();
            // Only the first Read is needed to decide the result; the reader is closed without
            // reading further rows.
            if(myreader.Read())
            {
                flag=true;
            }
            myreader.Close();
            this.sqlConnection1.Close();

            return flag;
        }

        /// <summary>
        /// Lists the materials quoted by the provider in txtProvider, joined to the material master
        /// for the name, again limited to rows whose 序号 is 1. Returns true when at least one row
        /// exists and passes the SQL out through strs.
        /// </summary>
        private bool HaveData2(ref string strs)
        {
            bool flag=false;
            SqlDataReader myreader;
            SqlCommand mycommand=new SqlCommand();
            mycommand.Connection=this.sqlConnection1;
            // The provider text is not trimmed here, unlike in HaveData1, so surrounding spaces
            // become part of the compared value.
            mycommand.CommandText=string.Format("SELECT 采购进货_询价子表.供应商, 采购进货_询价子表.物料编号,物料档案_基本档案.物料名称, 采购进货_询价子表.单价,采购进货_询价子表.有效时间, 采购进货_询价子表.询价时间,采购进货_询价子表.货币名称, 采购进货_询价子表.税率, 采购进货_询价子表.含税单价 FROM 采购进货_询价子表,物料档案_基本档案 WHERE 采购进货_询价子表.物料编号 = 物料档案_基本档案.物料编号 AND 采购进货_询价子表.供应商='{0}' AND 采购进货_询价子表.序号=1 ",((TextBox)(this.MultiPage1.FindControl("txtProvider"))).Text.ToString().Replace("'","''"));
            strs = mycommand.CommandText;

            this.sqlConnection1.Open();
            myreader=mycommand.ExecuteReader();
            if(myreader.Read())
            {
                flag=true;
            }
            myreader.Close();
            this.sqlConnection1.Close();

            return flag;
        }

        /// <summary>
        /// Matches rows for one material and provider pair taken from txtMaterial1 and
        /// txtProvider1. It has no join and no 序号 filter, so every row for that pair counts.
        /// </summary>
        private bool HaveData3(ref string strs)
        {
            bool flag=false;
            SqlDataReader myreader;
            SqlCommand mycommand=new SqlCommand();
            mycommand.Connection=this.sqlConnection1;
            mycommand.CommandText=string.Format("SELECT 货币名称, 单价 ,含税单价, 询价时间, 有效时间, 税率, 供应商 FROM 采购进货_询价子表 WHERE (物料编号 = '{0}') AND (供应商 = '{1}') ",((TextBox)(this.MultiPage1.FindControl("txtMaterial1"))).Text.ToString().Replace("'","''"),((TextBox)(this.MultiPage1.FindControl("txtProvider1"))).Text.ToString().Replace("'","''"));
            strs =mycommand.CommandText;

            this.sqlConnection1.Open();
            myreader=mycommand.ExecuteReader();
            if(myreader.Read())
            {
                flag=true;
            }
            myreader.Close();
            this.sqlConnection1.Close();

            return flag;
        }

        /// <summary>
        /// Does the same pair check as HaveData3, but reads the fourth panel's txtMaterial2 and
        /// txtProvider2.
        /// </summary>
        private bool HaveData4(ref string strs)
        {
            bool flag=false;
            SqlDataReader myreader;
            SqlCommand mycommand=new SqlCommand();
            mycommand.Connection=this.sqlConnection1;
            mycommand.CommandText=string.Format("SELECT 货币名称, 单价,含税单价, 询价时间, 有效时间, 税率, 供应商 FROM 采购进货_询价子表 WHERE (物料编号 = '{0}') AND (供应商 = '{1}') ",((TextBox)(this.MultiPage1.FindControl("txtMaterial2"))).Text.ToString().Replace("'","''"),((TextBox)(this.MultiPage1.FindControl("txtProvider2"))).Text.ToString().Replace("'","''"));
            strs=mycommand.CommandText;

            this.sqlConnection1.Open();
            myreader=mycommand.ExecuteReader();
            if(myreader.Read())
            {
                flag=true;
            }
            myreader.Close();
            this.sqlConnection1.Close();

            return flag;
        }

        /// <summary>
        /// Adds client-side handlers so that a change in a box calls a script function myonchangeN
        /// and a double-click opens a selector. In the paired panels both boxes share one handler,
        /// so a change to either txtMaterial1 or txtProvider1 refreshes panel three as a whole.
        /// </summary>
        private void myStatement()
        {
            ((TextBox)MultiPage1.FindControl("txtMaterial")).Attributes.Add("onchange","myonchange1()");
            ((TextBox)MultiPage1.FindControl("txtMaterial")).Attributes.Add("OnDblClick","SelectMaterial()");
            ((TextBox)this.MultiPage1.FindControl("txtProvider")).Attributes.Add("onchange","myonchange2()");
            ((TextBox)MultiPage1.FindControl("txtProvider")).Attributes.Add("OnDblClick","SelectProvider()");
            ((TextBox)MultiPage1.FindControl("txtMaterial1")).Attributes.Add("onchange","myonchange3()");
            ((TextBox)MultiPage1.FindControl("txtMaterial1")).Attributes.Add("OnDblClick","SelectMaterial()");
            ((TextBox)MultiPage1.FindControl("txtProvider1")).Attributes.Add("onchange","myonchange3()");
            ((TextBox)MultiPage1.FindControl("txtProvider1")).Attributes.Add("OnDblClick","SelectProvider()");
            ((TextBox)MultiPage1.FindControl("txtMaterial2")).Attributes.Add("onchange","myonchange4()");
            ((TextBox)MultiPage1.FindControl("txtMaterial2")).Attributes.Add("OnDblClick","SelectMaterial()");
            ((TextBox)MultiPage1.FindControl("txtProvider2")).Attributes.Add("onchange","myonchange4()");
            ((TextBox)MultiPage1.FindControl("txtProvider2")).Attributes.Add("OnDblClick","SelectProvider()");
        }

        /// <summary>
        /// Looks up a provider's short name with a parameterized query and returns an empty string
        /// when no provider has that code.
        /// </summary>
        private string GetProviderShort(string strs1)
        {
            string shortname="";
            SqlDataReader myreader;
            SqlCommand mycommand=new SqlCommand();
            mycommand.Connection=this.sqlConnection1;
            mycommand.CommandText="select 供应商简称 from 基础信息_供应商档案 where 供应商编号=@provider";
            mycommand.Parameters.Add(new SqlParameter("@provider",strs1));
            this.sqlConnection1.Open();
            myreader=mycommand.ExecuteReader();
            if(myreader.Read())
            {
                shortname=myreader[0].ToString().Trim();
            }
            myreader.Close();
            this.sqlConnection1.Close();
            return shortname;
        }
        /// <summary>
        /// Refreshes the material-only panel: name and standard are looked up first, each on its
        /// own open and close of the connection. Then HaveData1 decides whether query_main gets the
        /// stored query or the nodate1 flag.
        /// </summary>
        private void RefreshMainTable1()
        {
            ((TextBox)MultiPage1.FindControl("txtMaterialName")).Text=this.GetMaterielName(((TextBox)(this.MultiPage1.FindControl("txtMaterial"))).Text.ToString().Trim());
            ((TextBox)MultiPage1.FindControl("txtMaterialStandard")).Text=this.GetMaterielStandard(((TextBox)(this.MultiPage1.FindControl("txtMaterial"))).Text.ToString().Trim());

            string strs1="";
            if(this.HaveData1(ref strs1).Equals(true))
            {
                // Session.Add replaces any earlier value under the same key, so only the latest
                // matching query for panel one is kept.
                this.Session.Add("myQueryCondition1",strs1);
                // The action is reset to plain query_main.aspx so that a flag left in the URL by
                // an earlier nodate or show submit is dropped.
                JSUtil.ExecuteStartup(this,"parent.frames[\"main\"].query_main.action=\"query_main.aspx\";");
                JSUtil.SubmitForm(this,"parent.frames[\"main\"].query_main");
            }
            else
            {
                // With no matching row, no SQL is stored; query_main is submitted with
                // nodate1=true instead.
                string strs="<script language=javascript>";
                strs+="\t parent.frames[\"main\"].query_main.action=\"query_main.aspx?nodate1=true\"; ";
                strs+="\t parent.frames[\"main\"].query_main.submit(); \n";
                strs+="</script>";

                // RegisterStartupScript ignores a second script under an existing key, so a fresh
                // GUID is appended. This way, two refreshes in one request (for example a picker
                // selection plus an onchange flag) both emit their script.
                this.RegisterStartupScript("refresh1"+Guid.NewGuid().ToString(),strs);
            }
        }
        /// <summary>
        /// Refreshes the provider-only panel: only the short name is looked up before HaveData2
        /// decides which submit to emit.
        /// </summary>
        private void RefreshMainTable2()
        {
            ((TextBox)MultiPage1.FindControl("txtProviderShort")).Text=this.GetProviderShort(((TextBox)(this.MultiPage1.FindControl("txtProvider"))).Text.ToString().Trim());

            string strs1="";
            if(this.HaveData2(ref strs1).Equals(true))
            {

                this.Session.Add("myQueryCondition2",strs1);
                JSUtil.ExecuteStartup(this,"parent.frames[\"main\"].query_main.action=\"query_main.aspx\";");
                JSUtil.SubmitForm(this,"parent.frames[\"main\"].query_main");
            }
            else
            {
                string strs="<script language=javascript>";
                strs+="\t parent.frames[\"main\"].query_main.action=\"query_main.aspx?nodate2=true\"; ";
                strs+="\t parent.frames[\"main\"].query_main.submit(); \n";
                strs+="</script>";

                this.RegisterStartupScript("refresh2"+Guid.NewGuid().ToString(),strs);
            }
        }
        /// <summary>
        /// Refreshes panel three, where material and provider are both input: name, standard and
        /// provider short name are filled, one lookup each, before HaveData3 decides the submit.
        /// </summary>
        private void RefreshMainTable3()
        {
            ((TextBox)MultiPage1.FindControl("txtMaterialName1")).Text=this.GetMaterielName(((TextBox)(this.MultiPage1.FindControl("txtMaterial1"))).Text.ToString().Trim());
            ((TextBox)MultiPage1.FindControl("txtMaterialStandard1")).Text=this.GetMaterielStandard(((TextBox)(this.MultiPage1.FindControl("txtMaterial1"))).Text.ToString().Trim());
            ((TextBox)MultiPage1.FindControl("txtProviderShort1")).Text=this.GetProviderShort(((TextBox)(this.MultiPage1.FindControl("txtProvider1"))).Text.ToString().Trim());
            string strs1="";
            if(this.HaveData3(ref strs1).Equals(true))
            {

                this.Session.Add("myQueryCondition3",strs1);
                JSUtil.ExecuteStartup(this,"parent.frames[\"main\"].query_main.action=\"query_main.aspx\";");
                JSUtil.SubmitForm(this,"parent.frames[\"main\"].query_main");
            }
            else
            {
                string strs="<script language=javascript>";
                strs+="\t parent.frames[\"main\"].query_main.action=\"query_main.aspx?nodate3=true\"; ";
                strs+="\t parent.frames[\"main\"].query_main.submit(); \n";
                strs+="</script>";

                this.RegisterStartupScript("refresh3"+Guid.NewGuid().ToString(),strs);
            }
        }
        /// <summary>
        /// Refreshes panel four in the same way, using the boxes ending in 2 and HaveData4, and
        /// reporting absence with nodate4.
        /// </summary>
        private void RefreshMainTable4()
        {
            ((TextBox)MultiPage1.FindControl("txtMaterialName2")).Text=this.GetMaterielName(((TextBox)(this.MultiPage1.FindControl("txtMaterial2"))).Text.ToString().Trim());
            ((TextBox)MultiPage1.FindControl("txtMaterialStandard2")).Text=this.GetMaterielStandard(((TextBox)(this.MultiPage1.FindControl("txtMaterial2"))).Text.ToString().Trim());
            ((TextBox)MultiPage1.FindControl("txtProviderShort2")).Text=this.GetProviderShort(((TextBox)(this.MultiPage1.FindControl("txtProvider2"))).Text.ToString().Trim());
            string strs1="";
            if(this.HaveData4(ref strs1).Equals(true))
            {

                this.Session.Add("myQueryCondition4",strs1);
                JSUtil.ExecuteStartup(this,"parent.frames[\"main\"].query_main.action=\"query_main.aspx\";");
                JSUtil.SubmitForm(this,"parent.frames[\"main\"].query_main");
            }
            else
            {
                string strs="<script language=javascript>";
                strs+="\t parent.frames[\"main\"].query_main.action=\"query_main.aspx?nodate4=true\"; ";
                strs+="\t parent.frames[\"main\"].query_main.submit(); \n";
                strs+="</script>";

                this.RegisterStartupScript("refresh3"+Guid.NewGuid().ToString(),strs);
            }
        }
        /// <summary>
        /// Returns the material name for a code, trimming it again even though callers already
        /// trim, or an empty string when there is no match.
        /// </summary>
        private string GetMaterielName(string thestrs1)
        {
            string shortname="";
            SqlCommand mycommand=new SqlCommand();
            mycommand.Connection=this.sqlConnection1;
            mycommand.CommandText="select 物料名称 from 物料档案_基本档案 where 物料编号=@material ";
            mycommand.Parameters.Add(new SqlParameter("@material",thestrs1.Trim()));
            this.sqlConnection1.Open();
            SqlDataReader myreader=mycommand.ExecuteReader();
            if(myreader.Read())
            {
                shortname=myreader[0].ToString().Trim();
            }
            myreader.Close();
            this.sqlConnection1.Close();
            return shortname;
        }
        /// <summary>
        /// Same lookup as GetMaterielName, but reads the material standard column.
        /// </summary>
        private string GetMaterielStandard(string thestrs1)
        {
            string shortname="";
            SqlCommand mycommand=new SqlCommand();
            mycommand.Connection=this.sqlConnection1;
            mycommand.CommandText="select 物料规格 from 物料档案_基本档案 where 物料编号=@material ";
            mycommand.Parameters.Add(new SqlParameter("@material",thestrs1.Trim()));
            this.sqlConnection1.Open();
            SqlDataReader myreader=mycommand.ExecuteReader();
            if(myreader.Read())
            {
                shortname=myreader[0].ToString().Trim();
            }
            myreader.Close();
            this.sqlConnection1.Close();
            return shortname;
        }
        /// <summary>
        /// Three independent checks run in order: a material picked in a selector, a provider
        /// picked in a selector, and then any myonchangeN flags. Because of this, one request can
        /// refresh the same panel more than once.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Put user code to initialize the page here
            if(Session["mySelectedMaterielInMain2"]!=null&&Session["mySelectedMaterielNameInMain2"]!=null)
            {
                ((TextBox)this.Page.FindControl(Request.QueryString["dblclickedid"].ToString())).Text=Session["mySelectedMaterielInMain2"].ToString();
                // Both picker keys are cleared so the same selection is not applied again on the
                // next request.
                Session["mySelectedMaterielInMain2"]=null;
                Session["mySelectedMaterielNameInMain2"]=null;
                // txtMaterial, txtMaterial1 and txtMaterial2 map to panels 1, 3 and 4. Any other
                // id still gets the text written above but triggers no refresh.
                switch(Request.QueryString["dblclickedid"].ToString())
                {
                    case "txtMaterial":
                        this.RefreshMainTable1();
                        break;
                    case "txtMaterial1":
                        this.RefreshMainTable3();
                        break;
                    case "txtMaterial2":
                        this.RefreshMainTable4();
                        break;
                    default:
                        break;
                }
            }
            // The selected provider code goes into the box named by dblclickedid, and the panel
            // holding that box is refreshed.
            if(Session["mySelectedProvider"]!=null&&Session["mySelectedProviderShort"]!=null)
            {
                ((TextBox)this.Page.FindControl(Request.QueryString["dblclickedid"].ToString())).Text=Session["mySelectedProvider"].ToString();
                Session["mySelectedProvider"]=null;
                switch(Request.QueryString["dblclickedid"].ToString())
                {
                    case "txtProvider":
                        // RefreshMainTable2 fills txtProviderShort from the database, and the next
                        // line then overwrites it with the short name the selector left in
                        // session.
                        this.RefreshMainTable2();
                        ((TextBox)this.MultiPage1.FindControl("txtProviderShort")).Text=Session["mySelectedProviderShort"].ToString();
                        break;
                    case "txtProvider1":
                        this.RefreshMainTable3();
                        ((TextBox)this.MultiPage1.FindControl("txtProviderShort1")).Text=Session["mySelectedProviderShort"].ToString();
                        break;
                    case "txtProvider2":
                        this.RefreshMainTable4();
                        ((TextBox)this.MultiPage1.FindControl("txtProviderShort2")).Text=Session["mySelectedProviderShort"].ToString();
                        break;
                    default:
                        break;
                }
                // The short-name key is cleared only after the switch because each case reads it.
                Session["mySelectedProviderShort"]=null;
            }
            
            // Each flag is tested on its own, so a query string carrying several myonchange flags
            // refreshes each named panel in turn.
            if(Request.QueryString["myonchange1"]!=null)
            {
                this.RefreshMainTable1();
            }
            if(Request.QueryString["myonchange2"]!=null)
            {
                this.RefreshMainTable2();
            }
            if(Request.QueryString["myonchange3"]!=null)
            {
                this.RefreshMainTable3();
            }
            if(Request.QueryString["myonchange4"]!=null)
            {
                this.RefreshMainTable4();
            }
        }


        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent runs before base.OnInit because base.OnInit raises Init; this order
        /// lets query_middle_Init, subscribed there, receive it.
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
            this.TabStrip1.SelectedIndexChange += new System.EventHandler(this.TabStrip1_SelectedIndexChange);
            this.Load += new System.EventHandler(this.Page_Load);
            this.Init += new System.EventHandler(this.query_middle_Init);

        }
        #endregion

        /// <summary>
        /// The script attributes are added during Init on every request, postbacks included, so
        /// every render of the boxes carries them.
        /// </summary>
        private void query_middle_Init(object sender, System.EventArgs e)
        {
            // Put user code to initialize the page here
            this.myStatement();
        }

        /// <summary>
        /// Resubmits query_main with a flag built from the selected tab index; for example,
        /// SelectedIndex 2 produces query_main.aspx?show2=true.
        /// </summary>
        private void TabStrip1_SelectedIndexChange(object sender, System.EventArgs e)
        {

            string strs="<script language=javascript>";
            strs += string.Format(" parent.frames[\"main\"].query_main.action=\"query_main.aspx?show{0}=true\"; ",TabStrip1.SelectedIndex);
            strs += " parent.frames[\"main\"].query_main.submit(); ";
            strs+="</script>";

            // A GUID suffix keeps the key unique so this script is not dropped next to other
            // startup scripts registered in the same request.
            this.RegisterStartupScript("refreshtable"+Guid.NewGuid().ToString(),strs);
        }

    }
}
