/*
 * Shows a workflow card form for one step and saves the values entered in it. On first load the
 * page takes a string array from Session["Receive"]. If element 5 is "未接收", ChangState moves the
 * user's step rows forward. The array goes into ViewState["info"], and TableInit builds the form
 * as HTML, or hands off to CanntInitTable when the step has no writable-field row or the file has
 * no saved summary. Fields named in the step's comma-separated 可写字段名 list are editable; all others
 * are readonly. The print options are kept in ViewState["DTable"], so that the btnYes toolbar
 * button can call ReceiveEvent to write the posted Name0..NameN values into 协同办公_打印汇总.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using brametra;

namespace brametra.Office.ComManage
{
	/// <summary>
	/// flowWork_main 的摘要说明。
	/// </summary>
    public class flowWork_mainReceive_main : System.Web.UI.Page
    {
        /// <summary>
        /// Connection built from the BrametraSqlConnectionString app setting and shared by
        /// ChangState, TableInit and ReceiveEvent; each of them opens it and closes it again before
        /// returning.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection sqlConnection1 = new System.Data.SqlClient.SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
        /// <summary>
        /// Holds the latest query result; the print-option rows are also stored in
        /// ViewState["DTable"], so on a postback ReceiveEvent knows how many NameN fields to save.
        /// </summary>
        protected System.Data.DataTable DTable;
        protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;
        
        /// <summary>
        /// Does nothing unless Session["Receive"] is set, so a postback from the toolbar builds no
        /// form and relies on ViewState instead.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (Session["Receive"]!=null)
            {
                string [] wer=(string[])Session["Receive"];
                // Only a step whose element 5 reads "未接收" gets its state changed; any other value
                // shows the form without touching the step rows.
                if (wer[5]=="未接收")
                {
                    ChangState(wer);
                }
                // Removing the session entry makes the array single-use; from here on the page
                // reads it from ViewState["info"].
                Session.Remove("Receive");
                this.ViewState["info"]=wer;
                TableInit(wer);
            }
        }

        /// <summary>
        /// Binds str[6] as the file record number, str[4] as the step number, and the session uid.
        /// Each UPDATE matches only rows still in the source state, so rows that were already moved
        /// stay unchanged.
        /// </summary>
        private void ChangState(string[] str)
        {
            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
            myCommand.Connection=this.sqlConnection1;
            // Open runs before the try block, so a failure to connect is not caught by the alert
            // handler below.
            this.sqlConnection1.Open();
            DTable=(System.Data.DataTable)this.ViewState["DTable"];
            try
            {
                myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@fileNo",str[6]));
                myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@stepNo",str[4]));
                myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@uid",Session["uid"].ToString()));
                // Moves only this user's row for this file and step from '未接收' to '已接收'.
                myCommand.CommandText=" update 协同办公_流程步骤 set   流程状态='已接收'   where 文件记录编号=@fileNo and 步骤编号=@stepNo  and 用户帐号=@uid  and   流程状态='未接收'  ";
                myCommand.ExecuteNonQuery();
                // Moves every row of this file and user that is in '已办结/转交' back to '待完成',
                // whatever its step number.
                myCommand.CommandText=" update 协同办公_流程步骤 set   流程状态='待完成'   where 文件记录编号=@fileNo   and 用户帐号=@uid and   流程状态='已办结/转交' ";
                myCommand.ExecuteNonQuery();
                myCommand.ExecuteNonQuery();
            }
            catch(System.Exception ee)
            {
                // A failure, including a missing Session["uid"], is reported through JSUtil.Alert
                // and the connection is closed before returning.
                JSUtil.Alert(this,ee.Message.ToString());	
                sqlConnection1.Close();
                return;	
            }
            sqlConnection1.Close();
        }

        /// <summary>
        /// With judge 0, renders every print option of card str[8] as a readonly, empty field. With
        /// any other judge, fields listed in the step's writable list become editable, but all
        /// values stay empty. Nothing is registered when the card has no print options.
        /// </summary>
        private void CanntInitTable(string[] str,int judge)
        {
            DBZenberia jsuo=new DBZenberia();
            string tableHTML="";
            string caoSQL="";
            //在未生成汇总时
            if (judge==0)
            {
                // Joining on card number str[8] and ordering by 打印项编号 makes row index s the N in
                // the NameN input names, and ReceiveEvent later saves that row as item number s+1.
                caoSQL="select   a.流程卡名   , b.打印项编号,b.打印项名称,b.打印类别,b.宽度,b.高度,b.此字段之后换行 from  协同办公_打印选项 as b, 协同办公_工作流卡 as a  where b.流程卡号="+str[8]+"  and a.流程卡号=b.流程卡号 order by b.打印项编号 asc ";
                jsuo.ExecuteSelectCommand(caoSQL,"工作流卡");
                DTable=jsuo.theDataSet.Tables["工作流卡"];
                if(DTable.Rows.Count<=0)
                {
                    return;
                }
                tableHTML="<table border=\"1\" width=\"100%\" cellspacing=\"3\" cellpadding=\"3\" class=\"small\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; BORDER-BOTTOM-STYLE: none\">";
                // The caption comes from the first row; because of the join, every row carries the
                // same 流程卡名.
                tableHTML=tableHTML+"<caption style=\"FONT-SIZE: 20px\">"+DTable.Rows[0]["流程卡名"]+"</caption>";
                tableHTML=tableHTML+"<TBODY>";
                tableHTML=tableHTML+"<tr class=\"TableData\">";
                tableHTML=tableHTML+"<td >";
                // Only the two 打印类别 values below produce markup; a row of any other kind is
                // skipped but still uses up its index s, so the NameN numbers stay tied to row
                // positions.
                for (int s=0;s<DTable.Rows.Count;s++)
                {
                    //处理打印类别是输入框：单行输入框
                    if (DTable.Rows[s]["打印类别"].ToString()=="单行输入框")
                    {
                        tableHTML=tableHTML+"<b style=\"FONT-SIZE: 12pt\">"+DTable.Rows[s]["打印项名称"].ToString()+"&nbsp;&nbsp;&nbsp;&nbsp;<input type=\"text\" name=\"Name"+s.ToString()+"\" readonly size=\""+DTable.Rows[s]["宽度"].ToString()+"\"  value=\"\">";
                        // Both "是" and "是" followed by eight spaces count as a line break, so a
                        // value padded with trailing spaces is matched as well.
                        if (DTable.Rows[s]["此字段之后换行"].ToString()=="是        " ||DTable.Rows[s]["此字段之后换行"].ToString()=="是")
                        {
                            // Closes the current cell and row and opens new ones; the closing "
                            // </tr>" after the loop ends the last row that is still open.
                            tableHTML=tableHTML+"</td>";
                            tableHTML=tableHTML+"<BR>  </tr> ";
                            tableHTML=tableHTML+"  <tr >";
                            tableHTML=tableHTML+"<td >";
                        }
                    }
                    else if (DTable.Rows[s]["打印类别"].ToString()=="多行输入框")
                    {
                        tableHTML=tableHTML+"<b style=\"FONT-SIZE: 12pt\">"+DTable.Rows[s]["打印项名称"]+"&nbsp;&nbsp;&nbsp;&nbsp;<center><textarea cols="+DTable.Rows[s]["宽度"]+" rows="+DTable.Rows[s]["高度"]+" readonly name=\"Name" +s.ToString() + "\" ></textarea></center>";
                        if (DTable.Rows[s]["此字段之后换行"].ToString()=="是        " ||DTable.Rows[s]["此字段之后换行"].ToString()=="是")
                        {
                            tableHTML=tableHTML+"</td>";
                            tableHTML=tableHTML+"<BR>  </tr> ";
                            tableHTML=tableHTML+"    <tr >";
                            tableHTML=tableHTML+"<td >";
                        }
                    }
                }
                tableHTML=tableHTML+" </tr> ";
            }
            //在生成汇总，但无可写域字符时
            else				
            {
                // Reads the writable-field list for flow str[7] and step str[4]; the same lookup
                // TableInit runs as a parameterized query.
                caoSQL=" select 可写字段名 from 协同办公_步骤名称 where  流程编号="+str[7]+"  and 步骤编号="+str[4]+" ";
                jsuo.ExecuteSelectCommand(caoSQL,"流程步骤12");
                DTable=jsuo.theDataSet.Tables["流程步骤12"];
                // If there is no row, or only a single empty value, the method recurses with judge
                // 0, which renders and registers the readonly form itself.
                if (DTable.Rows.Count<1 || (DTable.Rows.Count==1 &&DTable.Rows[0][0].ToString()==""))
                {
                    CanntInitTable(str,0);
                    return;
                }
                string kee=DTable.Rows[0][0].ToString();
                // Splits on commas and drops the last piece, on the assumption that the list ends
                // with a comma. For example, "A,B," splits into "A", "B" and "", leaving ce =
                // {"A","B"}.
                char [] charSx1={','};
                string [] se=kee.Split(charSx1);
                string [] ce=new string[se.Length-1];
                for (int s=0;s<se.Length-1;s++)
                {
                    ce[s]=se[s];
                }
           
                caoSQL="select   a.流程卡名   , b.打印项编号,  b.打印项名称,  b.打印类别,  b.宽度,  b.高度,  b.此字段之后换行 from  协同办公_打印选项 as b, 协同办公_工作流卡 as a  where b.流程卡号="+str[8]+"  and a.流程卡号=b.流程卡号 order by b.打印项编号 asc ";
                jsuo.ExecuteSelectCommand(caoSQL,"工作流卡1");
                DTable=jsuo.theDataSet.Tables["工作流卡1"];
                // Stored so that a later btnYes postback can count the fields in ReceiveEvent.
                this.ViewState["DTable"]=DTable;
                if(DTable.Rows.Count<=0)
                {
                    return;
                }
                tableHTML="<table border=\"1\" width=\"100%\" cellspacing=\"3\" cellpadding=\"3\"  style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; TOP: 40px; BORDER-BOTTOM-STYLE: none\">";
                tableHTML=tableHTML+"<caption style=\"FONT-SIZE: 20px\">"+DTable.Rows[0]["流程卡名"]+"</caption>";
                tableHTML=tableHTML+"<TBODY>";
                tableHTML=tableHTML+"<tr class=\"TableData\">";
                tableHTML=tableHTML+"<td >";

                for (int s=0;s<DTable.Rows.Count;s++)
                {
                    // The search index restarts for each row; after the inner loop, a value below
                    // ce.Length means the name was found.
                    int yoi=0; 
                    //处理打印类别是输入框：单行输入框
                    if (DTable.Rows[s]["打印类别"].ToString()=="单行输入框")
                    {
                        // A linear search over the writable names. A match emits an editable input
                        // with a blue label, and the break leaves yoi short of ce.Length.
                        for(;yoi<ce.Length;yoi++)
                        {
                            if (DTable.Rows[s]["打印项名称"].ToString()==ce[yoi])
                            {		
                                tableHTML=tableHTML+"<b style=\"FONT-SIZE: 12pt; COLOR: blue\">"+DTable.Rows[s]["打印项名称"].ToString()+"</b>&nbsp;&nbsp;&nbsp;&nbsp;<input type=\"text\" name=\"Name"+s.ToString()+"\" size=\""+DTable.Rows[s]["宽度"].ToString()+"\"  value=\"\">";
                                break;
                            }
                        }
                        // The readonly version is emitted only when the search ran to the end
                        // without a match.
                        if (ce.Length!=0 && yoi== ce.Length && DTable.Rows[s]["打印项名称"]!=null &&DTable.Rows[s]["打印项名称"].ToString()!=ce[ce.Length-1])
                        {
                            tableHTML=tableHTML+"<b style=\"FONT-SIZE: 12pt\">"+DTable.Rows[s]["打印项名称"].ToString()+"&nbsp;&nbsp;&nbsp;&nbsp;<input type=\"text\" name=\"Name"+s.ToString()+"\" readonly size=\""+DTable.Rows[s]["宽度"].ToString()+"\"  value=\"\">";
                        }

                        if (DTable.Rows[s]["此字段之后换行"].ToString()=="是        " ||DTable.Rows[s]["此字段之后换行"].ToString()=="是")
                        {
                            tableHTML=tableHTML+"</td>";
                            tableHTML=tableHTML+"<BR>  </tr> ";
                            tableHTML=tableHTML+"  <tr >";
                            tableHTML=tableHTML+"<td >";
                        }
                    }
                    else if (DTable.Rows[s]["打印类别"].ToString()=="多行输入框")
                    {
                        // Same matching as the single-line case, but it emits a textarea sized by
                        // the 宽度 and 高度 columns.
                        for(;yoi<ce.Length;yoi++)
                        {
                            if (DTable.Rows[s]["打印项名称"].ToString()==ce[yoi])
                            {		
                                tableHTML=tableHTML+"<b style=\"FONT-SIZE: 12pt; COLOR: blue\">"+DTable.Rows[s]["打印项名称"].ToString()+"</b>&nbsp;&nbsp;&nbsp;&nbsp;<center><textarea cols="+DTable.Rows[s]["宽度"]+" rows="+DTable.Rows[s]["高度"]+"  name=\"Name"+s.ToString()+"\"   ></textarea></center>";
                                break;
                            }
                        }
                        if(ce.Length!=0 && yoi==ce.Length && DTable.Rows[s]["打印项名称"].ToString() != ce[ce.Length-1])
                            tableHTML=tableHTML+"<b style=\"FONT-SIZE: 12pt\">"+DTable.Rows[s]["打印项名称"].ToString()+"&nbsp;&nbsp;&nbsp;&nbsp;<center><textarea cols="+DTable.Rows[s]["宽度"]+" rows="+DTable.Rows[s]["高度"]+" readonly  name=\"Name"+s.ToString()+"\"  ></textarea></center>";
                        if (DTable.Rows[s]["此字段之后换行"].ToString()=="是        " ||DTable.Rows[s]["此字段之后换行"].ToString()=="是")
                        {
                            tableHTML=tableHTML+"</td>";
                            tableHTML=tableHTML+"<BR>  </tr> ";
                            tableHTML=tableHTML+"    <tr >";
                            tableHTML=tableHTML+"<td >";
                        }
                    }
                }
                tableHTML=tableHTML+" </tr> ";
            }
            tableHTML=tableHTML+"</TBODY>";
            tableHTML=tableHTML+"</table>";
            // The finished markup is passed to JSUtil.RegisterStartupScript, which is this
            // method's only output.
            JSUtil.RegisterStartupScript(this,tableHTML);
        }

        /// <summary>
        /// Builds the form with saved values filled in. If the step has no writable-field row, it
        /// falls back to CanntInitTable(str,0). If the file has no saved summary rows, it falls
        /// back to CanntInitTable(str,1). Otherwise, fields are marked editable exactly as in
        /// CanntInitTable, and each one is filled from the summary row at the same position.
        /// </summary>
        private void TableInit(string [] str)
        {
            string caoSQL=" " ;
            DBZenberia jsuo=new DBZenberia();

            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
            myCommand.Connection=this.sqlConnection1;
            this.sqlConnection1.Open();
            System.Data.SqlClient.SqlDataReader jsd=null;
            try
            {
            
            myCommand.CommandText="  select 可写字段名 from 协同办公_步骤名称 where  流程编号=@flowNo  and 步骤编号=@stepNo" ;
            myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@flowNo",str[7]));
            myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@stepNo",str[4]));
            // The reader stays open while the following queries run through DBZenberia; the
            // finally block closes it together with the connection.
            jsd=myCommand.ExecuteReader();
            if (!jsd.Read())
            {
                // Returning inside the try still runs the finally block, so the reader and the
                // connection are closed before the fallback's result is used.
                CanntInitTable(str,0);
                return;
            }
            else
            {
                //读步骤名称表中该步骤的可填字段
                        
                //是否有生成对象工作流卡
                caoSQL=" select 打印内容 from 协同办公_打印汇总 where  文件记录编号="+str[6]+" order by 打印项编号 ";
                jsuo.ExecuteSelectCommand(caoSQL,"流程步骤");
                System.Data.DataTable moon=jsuo.theDataSet.Tables["流程步骤"];
                if(moon.Rows.Count<1)
                {
                    // With a step row present but nothing saved yet, the judge-1 path shows which
                    // fields are writable, with empty values.
                    CanntInitTable(str,1);
                    return;
                }
                
                string kee=jsd.GetValue(0).ToString();

                char [] charSx1={','};
                string [] se=kee.Split(charSx1);
                // Same trailing-comma handling as in CanntInitTable: "A,B," gives {"A","B"}.
                string [] ce=new string[se.Length-1];
                for (int x=0;x<se.Length-1;x++)
                {
                    ce[x]=se[x];
                }
           
                caoSQL="select   a.流程卡名   , b.打印项编号,  b.打印项名称,  b.打印类别,  b.宽度,  b.高度,  b.此字段之后换行 from  协同办公_打印选项 as b, 协同办公_工作流卡 as a  where b.流程卡号="+str[8]+"  and a.流程卡号=b.流程卡号 order by b.打印项编号 asc ";
                jsuo.ExecuteSelectCommand(caoSQL,"工作流卡1");
                DTable=jsuo.theDataSet.Tables["工作流卡1"];
                // Stored so that ReceiveEvent can count the fields when the form is posted back.
                this.ViewState["DTable"]=DTable;
                if(DTable.Rows.Count<=0)
                {
                    return;
                }

                string rst="<table border=\"1\" width=\"100%\" cellspacing=\"3\" cellpadding=\"3\" class=\"small\" style=\"BORDER-TOP-STYLE: none; BORDER-RIGHT-STYLE: none; BORDER-LEFT-STYLE: none; TOP: 40px; BORDER-BOTTOM-STYLE: none\">";
                rst=rst+"<caption style=\"FONT-SIZE: 20px\">"+DTable.Rows[0]["流程卡名"]+"</caption>";
                rst=rst+"<TBODY>";
                rst=rst+"<tr >";
                rst=rst+"<td >";
          
                for (int k=0;k<DTable.Rows.Count;k++)
                {
                    int temp=0;
                    //处理打印类别是输入框：单行输入框
                    if (DTable.Rows[k]["打印类别"].ToString()=="单行输入框")
                    {
                        for (;temp<ce.Length;temp++)
                        {
                            if (DTable.Rows[k]["打印项名称"].ToString()==ce[temp])
                            {		
                                // The value is taken by position and HTML-encoded; any k past the
                                // saved rows gets "". For example, print option k=2 shows the
                                // third summary row, which ReceiveEvent saved as item number 3.
                                rst=rst+"<b style=\"FONT-SIZE: 12pt; COLOR: blue\">"+DTable.Rows[k]["打印项名称"].ToString()+"</b>&nbsp;&nbsp;&nbsp;&nbsp;<input type=\"text\" name=\"Name"+k.ToString()+"\" size=\""+DTable.Rows[k]["宽度"].ToString()+"\" value=\""+Server.HtmlEncode(k<moon.Rows.Count?moon.Rows[k]["打印内容"].ToString():"")+"\">";
                                break;
                            }
                        }
                        if (ce.Length!=0 && temp== ce.Length && DTable.Rows[k]["打印项名称"].ToString()!=ce[ce.Length-1])
                        {
                            rst=rst+"<b style=\"FONT-SIZE: 12pt\">"+DTable.Rows[k]["打印项名称"].ToString()+"&nbsp;&nbsp;&nbsp;&nbsp;<input type=\"text\" name=\"Name"+k.ToString()+"\" readonly size=\""+DTable.Rows[k]["宽度"].ToString()+"\"  value=\""+Server.HtmlEncode(k<moon.Rows.Count?moon.Rows[k]["打印内容"].ToString():"")+"\">";
                        }
                        if (DTable.Rows[k]["此字段之后换行"].ToString()=="是        " ||DTable.Rows[k]["此字段之后换行"].ToString()=="是")
                        {
                            rst=rst+"</td>";
                            rst=rst+"<BR>  </tr> ";
                            rst=rst+"  <tr >";
                            rst=rst+"<td >";
                        }
                    }
                    
                    else if (DTable.Rows[k]["打印类别"].ToString()=="多行输入框")
                    {
                        for (;temp<ce.Length;temp++)
                        {
                            if (DTable.Rows[k]["打印项名称"].ToString()==ce[temp])
                            {		
                                // The saved text is HTML-encoded inside the textarea, so markup
                                // stored in 打印内容 shows as plain text.
                                rst=rst+"<b style=\"FONT-SIZE: 12pt; COLOR: blue\">"+DTable.Rows[k]["打印项名称"].ToString()+"</b>&nbsp;&nbsp;&nbsp;&nbsp;<center><textarea cols="+DTable.Rows[k]["宽度"]+" rows="+DTable.Rows[k]["高度"]+"  name=\"Name"+k.ToString()+"\"   >"+ Server.HtmlEncode(k<moon.Rows.Count?moon.Rows[k]["打印内容"].ToString():"")+"</textarea></center>";
                                break;
                            }
                        }
                        if(ce.Length!=0 && temp==ce.Length && DTable.Rows[k]["打印项名称"].ToString() != ce[ce.Length-1])
                            rst=rst+"<b style=\"FONT-SIZE: 12pt\">"+DTable.Rows[k]["打印项名称"].ToString()+"&nbsp;&nbsp;&nbsp;&nbsp;<center><textarea cols="+DTable.Rows[k]["宽度"]+" rows="+DTable.Rows[k]["高度"]+ " readonly  name=\"Name" + k.ToString()  + "\"   >" + Server.HtmlEncode(k<moon.Rows.Count?moon.Rows[k]["打印内容"].ToString():"") + "</textarea></center>";
                            
                        if (DTable.Rows[k]["此字段之后换行"].ToString()=="是        " ||DTable.Rows[k]["此字段之后换行"].ToString()=="是")
                        {
                            rst=rst+"</td>";
                            rst=rst+"<BR>  </tr> ";
                            rst=rst+"    <tr >";
                            rst=rst+"<td >";
                        }
                    }
                }
                rst=rst+" </tr> ";
                rst=rst+"</TBODY>";
                rst=rst+"</table>";
                JSUtil.RegisterStartupScript(this,rst);
            }
            }
            finally
            {
                // Closes the reader before the connection it depends on.
                if (jsd!=null)
                {
                    jsd.Close();
                }
                this.sqlConnection1.Close();
            }
        }

        /// <summary>
        /// Saves the posted form for file re[6]. If the file has no summary rows yet, it inserts
        /// one row per print option; otherwise it updates the existing rows. Field Name{k-1} is
        /// saved as item number k, and a missing form field is stored as "". Readonly inputs are
        /// still submitted with the form, so their values are written back as well.
        /// </summary>
        private void ReceiveEvent()
        {
            string [] re=(string [])this.ViewState["info"];
            System.Data.SqlClient.SqlCommand myCommand = new System.Data.SqlClient.SqlCommand();
            myCommand.Connection=this.sqlConnection1;
            this.sqlConnection1.Open();
            try
            {
            DTable=(System.Data.DataTable)this.ViewState["DTable"];
            // Without stored print options there is nothing to save; the return still closes the
            // connection through finally.
            if(DTable==null || DTable.Rows.Count<1)
            {
                return;
            }
            
            //1、看表单汇总是否有记录，有记录则update，无则insert
            string caoSQL="   select  文件记录编号  from 协同办公_打印汇总 where 文件记录编号="+re[6]+"  ";
            DBZenberia jsuo=new DBZenberia();
            jsuo.ExecuteSelectCommand(caoSQL,"工作流卡2");
            System.Data.DataTable kkmmm;
            kkmmm=jsuo.theDataSet.Tables["工作流卡2"];
            // A single empty value counts as no summary, the same rule CanntInitTable applies to
            // the writable list.
            if (kkmmm.Rows.Count<1 || (kkmmm.Rows.Count==1 &&kkmmm.Rows[0][0].ToString()==""))
            {  
                // With 3 print options, this posts Name0, Name1 and Name2 as item numbers 1, 2 and
                // 3.
                for (int k=1;k<=DTable.Rows.Count;k++)
                {
                    int v=k-1;
                    try
                    {
                        myCommand.CommandText=" INSERT INTO  协同办公_打印汇总 (文件记录编号,打印项编号,打印内容)";
                        myCommand.CommandText=myCommand.CommandText+" values(@fileNo,@itemNo,@content)";
                        string content=Request.Form["Name"+v.ToString()+""];
                        // The command is reused on every pass, so the previous parameters are
                        // cleared before new ones are added.
                        myCommand.Parameters.Clear();
                        myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@fileNo",re[6]));
                        myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@itemNo",k.ToString()));
                        myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@content",content==null?"":content));
                        myCommand.ExecuteNonQuery();
                    }
                    catch(System.Exception e)
                    {
                        // On failure, rows inserted earlier in this loop stay in the table, and
                        // the method stops here.
                        JSUtil.Alert(this,e.Message.ToString());
                        return;
                    }
                }
                // Returning after the inserts skips the update loop that follows.
                return;
            }
                
            //2、如汇总中有记录，进行update操作。
            for (int k=1;k<=DTable.Rows.Count;k++)
            {
                int v=k-1;
                try
                {
                    myCommand.CommandText="  update 协同办公_打印汇总 set 打印内容=@content  where 文件记录编号=@fileNo and 打印项编号=@itemNo";
                    string content=Request.Form["Name"+v.ToString()+""];
                    myCommand.Parameters.Clear();
                    myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@content",content==null?"":content));
                    myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@fileNo",re[6]));
                    myCommand.Parameters.Add(new System.Data.SqlClient.SqlParameter("@itemNo",k.ToString()));
                    myCommand.ExecuteNonQuery();
                }
                catch(System.Exception e1)
                {
                    JSUtil.Alert(this,e1.Message.ToString());
                    // A failed update alerts and ends the loop, so later items keep their old
                    // content.
                    break;
                }
            
            }
            }
            finally
            {
                this.sqlConnection1.Close();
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
            this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick_1);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Identifies the button by comparing sender.ToString() with strings that contain the
        /// button IDs. btnYes saves and then runs the same closing steps as btnExit: it sets
        /// window.returnValue to "SubmitForm", puts "ReInit" in Session["Event"], and closes the
        /// parent window; btnExit does this without saving.
        /// </summary>
        private void Toolbar1_ButtonClick_1(object sender, System.EventArgs e)
        {
            if (sender.ToString() == "ToolbarButton - btnYes")
            {
                ReceiveEvent();
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                Session["Event"]="ReInit";
                JSUtil.CloseParent(this);
            }
            if (sender.ToString() == "ToolbarButton - btnExit")
            {
                JSUtil.ExecuteBlock(this,"window.returnValue=\"SubmitForm\"");
                Session["Event"]="ReInit";
                JSUtil.CloseParent(this);
            }
        }		
    }
}
