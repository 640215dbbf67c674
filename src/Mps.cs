/*
 * Runs one planning pass for a single item row. It copies the caller's demand and supply tables
 * into working tables, nets demand against fence rules and on-hand stock, and then takes one of
 * two routes: allocate existing supply and merge demand within a window (policy PE), or create one
 * planned supply per demand (LP). A planned supply with non-zero quantity gets a GEN order number
 * from the LastMps counter, a start date backed off by lead time onto the work calendar, and child
 * demand rows exploded from the BOM table. Handled rows move from the working tables into the
 * result tables, and each supply-demand pairing is logged in the relation table. Callers construct
 * with the item row, set WordTable and BomTable, call CalSpread, and then read the result
 * properties.
 */
using System;
using System.Collections;
using System.Data;

namespace brametra
{
	/// <summary>
	/// Summary description for Mps.
	/// </summary>
	public class Mps
	{//mps中请求(需求) demand、供应 supply
		/// <summary>
		/// Item row driving the run: policy, lead times, order-quantity rules, on-hand and safety
		/// stock, and values copied into generated rows all come from its columns.
		/// </summary>
		private DataRow m_sysrow; //当前要计算MPS的物料
		//demtemp-需求临时表,demtable-需求结果表,suptemp-供应临时表,suptalbe-供应结果表
		private DataTable m_demtemp,m_demtable,m_suptemp,m_suptable,m_worktemp,m_bomtemp,m_reltemp;
		/// <summary>
		/// Incremented once per generated supply; the number is taken modulo 1000000 and
		/// left-padded to six digits, so 1234567 gives GEN234567.
		/// </summary>
		private int m_lastmps=0;//若m_lastmps为100时，则单号为GEN000100,订单号上GEN之后保留长度为6
		/// <summary>
		/// Set it before CalSpread and read it back after, so numbering continues across items.
		/// </summary>
		public int LastMps
		{
			get{return m_lastmps;}
			set{m_lastmps=value;}
		}
		//mps计算后的列需求表
		public DataTable DemandTable
		{
			// Drops the helper remove column from the internal table itself, not just from the
			// copy, so read this once and only after CalSpread.
			get
			{
				m_demtable.Columns.Remove("remove");
				return m_demtable.Copy();
			}
		}
		//部门工作日期表
		public DataTable WordTable
		{
			// Read by RelDate, which each planned supply with non-zero quantity uses, so it must
			// be set before CalSpread.
			set{m_worktemp=value;}
		}
		//bom表
		public DataTable BomTable
		{
			// Searched by GetChildRows to explode planned supply into child demand, so it must be
			// set before CalSpread.
			set{m_bomtemp=value;}
		}
		//mps计算后的列供应表
		public DataTable SupplyTable
		{
			get
			{
				m_suptable.Columns.Remove("remove");
				return m_suptable.Copy();
			}
		}
		//mps计算后的关挂表
		public DataTable RelationTable
		{
			get
			{
				return m_reltemp.Copy();
			}
		}
		/// <summary>
		/// Mps class constructor
		/// </summary>
		/// <param name="Row">(供需map)当前要算MPS的物料 i.e.</param>
		/// <param name="DemandTable">预测列表表</param>
		/// <param name="SupplyTable">令单列表表</param>
		public Mps(DataRow Row,DataTable DemandTable, DataTable SupplyTable)
		{//DemandTable是预测表, SupplyTable是令单列表
			m_sysrow=Row;
			// Copies keep the caller's tables untouched; the added bool remove column starts as
			// DBNull, which Equals(true) treats as not marked.
			m_demtemp=DemandTable.Copy();
			m_demtemp.Columns.Add("remove",typeof(bool));
			// Empty table with the same schema, so finished rows can be re-added through
			// ItemArray.
			m_demtable=m_demtemp.Clone();//m_demtable是预测表的克隆(有remove列)
			m_suptemp=SupplyTable.Copy();//SupplyTable令单表
			m_suptemp.Columns.Add("remove",typeof(bool));
			m_suptable=m_suptemp.Clone();
			m_reltemp=new DataTable();//供需关挂表
			m_reltemp.Columns.Add("relno",typeof(string));
			m_reltemp.Columns.Add("relseq",typeof(int));
			m_reltemp.Columns.Add("no",typeof(string));
			m_reltemp.Columns.Add("seq",typeof(int));
			m_reltemp.Columns.Add("part",typeof(string));
			m_reltemp.Columns.Add("sdate",typeof(DateTime));
			m_reltemp.Columns.Add("qty",typeof(double));
			m_reltemp.Columns.Add("demtype",typeof(string));
			m_reltemp.Columns.Add("suptype",typeof(string));
			m_reltemp.Columns.Add("mpsok",typeof(string));
			// Composite key: adding a second pairing with the same relno, relseq, no, seq and
			// sdate throws a ConstraintException.
			m_reltemp.PrimaryKey=new DataColumn[]{m_reltemp.Columns["relno"],m_reltemp.Columns["relseq"],m_reltemp.Columns["no"],m_reltemp.Columns["seq"],m_reltemp.Columns["sdate"]};
		}

		/// <summary>
		/// release all the resources.
		/// </summary>
		~Mps()
		{
			m_demtemp.Clear();
			m_demtable.Clear();
			m_suptemp.Clear();
			m_suptable.Clear();
			// 工作日 and BOM are the caller's tables, shared by every item's Mps: not cleared here
			m_reltemp.Clear();
		}
		/// <summary>
		/// calculate mps spreading(单阶段展开计算).
		/// </summary>
		public void CalSpread()
		{//计算怎么展开
			// Any policy other than PE, and LP without 令单合并 Y, falls through to CalThird; a DBNull
			// 供需政策 lands there too.
			if(m_sysrow["供需政策"].Equals("PE"))
			{
				CalFirst();//1计算系列供应/需求分配MPS/PE
			}
			else if(m_sysrow["供需政策"].Equals("LP") && m_sysrow["令单合并"].Equals("Y"))
			{
				CalSecond();//2计算系列供应量LP按令单合并
			}
			else
			{
				CalThird();//3计算系列供应量LP按批次分解
			}
		}
		/// <summary>
		/// caculating the supply/demand allocation (PE).
		/// </summary>
		private void CalFirst()
		{//1计算系列供应/需求分配MPS/PE
			// Order matters: fence rules set wkqty for the rows kept, on-hand stock then nets it,
			// and only the remainder is matched against existing supply.
			CalByFence();//前端数据处理 
			CalByOnhand();//beg stk数据处理
			CalBySupply();//MPS
			// Each pass merges the demand in the window that starts at the first row, plans supply
			// for the merged rows and moves them out; e.g. with 供应期间 7 and rows on days 1, 5 and 9
			// holding 10, 20 and 5, the first pass sets day 1 to 30 and day 5 to 0, and leaves day
			// 9 for the next pass.
			while(m_demtemp.Rows.Count > 0)
			{//MPS -- PE
				DoPEUnion(m_demtemp.Rows[0],m_demtemp);//PE
				foreach(DataRow Row in m_demtemp.Rows)
				{
					// Each merged row gets a planned supply, including rows zeroed by the merge,
					// which DoPlanSupply records with zero quantity and no BOM children.
					if(Row["remove"].Equals(true))
					{//DEM是有剩余(在PE范围内)
						DoPlanSupply(Row);//对一行剩余的预测计划
					}
				}
				// Also sweeps rows outside the window that already had zero wkqty; the first row
				// always falls in its own window, so each pass moves at least that row.
				DataRow[] Rows=m_demtemp.Select("wkqty=0 or remove=true");
				foreach(DataRow Row in Rows)
				{
					m_demtable.Rows.Add(Row.ItemArray);
					Row.Delete();
				}				
			}
		}
		/// <summary>
		/// caculating the supply demand.(for MPS).
		/// </summary>
		private void CalBySupply()//MPS -- MPS
		{
			// Ends when the demand runs out: the supply still in m_suptemp is what is left over
			for(;m_suptemp.Rows.Count>0 && m_demtemp.Rows.Count>0;)
			{
				// The supply's 重规划日 is set to the date of the first demand it meets.
				bool first=true;
				DataRow supRow=m_suptemp.Rows[0];//supRow--要处理的第一行
				for(;m_demtemp.Rows.Count>0;)
				{
					DataRow demRow=m_demtemp.Rows[0];
					// A supply with nothing left to reserve is moved out as it is (else below)
					if(Convert.ToDouble(supRow["令单余量"])-Convert.ToDouble(supRow["预约数量"])!=0)
					{
						if(first)
						{
							supRow["重规划日"]=demRow["供需日期"];
							first=false;
						}
						// Demand fits: reserve all of it and finish the demand row; 重规划量 becomes
						// reserved minus remaining, e.g. reserving 50 more on 100/30 gives 80 and
						// -20, with the unreserved part as a negative.
						if(Convert.ToDouble(supRow["令单余量"])-Convert.ToDouble(supRow["预约数量"])>=Convert.ToDouble(demRow["wkqty"]))
						{
							supRow["预约数量"]=Convert.ToDouble(supRow["预约数量"])+Convert.ToDouble(demRow["wkqty"]);
							supRow["重规划量"]=Convert.ToDouble(supRow["预约数量"])-Convert.ToDouble(supRow["令单余量"]);
							demRow["wkqty"]=0;
							demRow["remove"]=true;
							RecSup2Dem(supRow,demRow);//预测表与令单列表关系记录
							m_demtable.Rows.Add(demRow.ItemArray);//要的计划放进表中
							demRow.Delete();
						}
						else
						{
							// Demand exceeds what is left: take the rest, e.g. 40 against 20
							// leaves wkqty 20, then close the supply and return to the outer loop
							// with the partly met demand still first.
							demRow["wkqty"]=Convert.ToDouble(demRow["wkqty"])-(Convert.ToDouble(supRow["令单余量"])-Convert.ToDouble(supRow["预约数量"]));
							supRow["预约数量"]=supRow["令单余量"];
							supRow["重规划量"]=0;
							supRow["remove"]=true;
							RecSup2Dem(supRow,demRow);
							m_suptable.Rows.Add(supRow.ItemArray);//剩下的供应单放进表中
							supRow.Delete();
							break;
						}
					}
					else
					{
						m_suptable.Rows.Add(supRow.ItemArray);
						supRow.Delete();
						break;
					}
				}
			}
			// Supplies never reached, and a partly reserved one left when demand ran out, get 重规划量
			// as reserved minus remaining, which is negative when unused.
			foreach(DataRow Row in m_suptemp.Rows)
			{
				Row["重规划量"]=Convert.ToDouble(Row["预约数量"])-Convert.ToDouble(Row["令单余量"]);
				m_suptable.Rows.Add(Row.ItemArray);
			}
		}
		/// <summary>
		/// record for calculating spreading
		/// 需求与供应的关系记录
		/// </summary>
		/// <param name="supRow"></param>
		/// <param name="demRow"></param>
		private void RecSup2Dem(DataRow supRow, DataRow demRow)
		{
			DataRow Row=m_reltemp.NewRow();
			Row["relno"]=supRow["审核单号"];
			Row["relseq"]=supRow["审核行号"];
			// no and seq come from the 预测 columns when 审核单号 equals the fixed asterisk string, and
			// from the 审核 columns otherwise.
			Row["no"]=demRow["审核单号"].Equals("*********")?demRow["预测单号"]:demRow["审核单号"];
			Row["seq"]=demRow["审核单号"].Equals("*********")?demRow["预测行号"]:demRow["审核行号"];
			Row["part"]=demRow["物料编号"];
			Row["sdate"]=demRow["供需日期"];
			// Records the demand's 令单余量, not the amount reserved in this pairing.
			Row["qty"]=demRow["令单余量"];
			Row["demtype"]=demRow["令单形态"];
			Row["suptype"]=supRow["令单形态"];
			// Pairings with existing supply take mpsok from the item's MPS件; pairings with planned
			// supply write Y instead.
			Row["mpsok"]=m_sysrow["MPS件"];
			m_reltemp.Rows.Add(Row);
		}
		/// <summary>
		/// caculating the supply from individual demand(O spec)
		/// 3计算系列供应量LP按批次分解.
		/// </summary>
		private void CalThird()
		{//3计算系列供应量LP按批次分解
			CalByFence();
			CalByOnhand();//穷尽现有库存
			// Plans one supply per remaining demand row in table order, with no merging.
			foreach(DataRow Row in m_demtemp.Rows)
			{
				int mrp=Convert.ToInt32(m_sysrow["MRP提前期"]);
				int change=Convert.ToInt32(m_sysrow["变动提前期"]);
				// Min and max are read through Convert.ToInt32, so fractional settings are
				// rounded; a max of 0 means no cap and is replaced by 999999.
				double min=Convert.ToInt32(m_sysrow["最小订货量"]);
				double max=Convert.ToInt32(m_sysrow["最大订货量"]);
				max=max==0?999999:max;
				// Zero 变动基数 or 订货基数 become 1 so the divisions below stay defined.
				int unit=Convert.ToInt32(m_sysrow["变动基数"]);
				unit=unit==0?1:unit;
				double baseq=Convert.ToDouble(m_sysrow["订货基数"]);
				baseq=baseq==0?1:baseq;
				if(Row["令单形态"].Equals("7"))
				{//订单计划
					Row["净需求量"]=Row["令单余量"];
				}
				double qty=Convert.ToDouble(Row["wkqty"]);
				// Quantity rule: raise to min, round up to a multiple of 订货基数, cap at max, then
				// round to a whole number if 切除尾数 is Y; e.g. wkqty 37, min 50 and base 20 give 50,
				// then ceil(2.5)*20 = 60.
				qty=qty<min?min:qty;
				qty=Convert.ToDouble(Math.Ceiling(Convert.ToDouble(qty/baseq)))*baseq;
				qty=qty>max?max:qty;
				qty=(m_sysrow["切除尾数"].Equals("Y"))?Math.Round(qty):qty;
				// Lead time is MRP提前期 plus 变动提前期 per whole 变动基数 in the quantity; e.g. mrp 5,
				// change 2, unit 25 and qty 60: 60/25 = 2.4 rounds to 2, giving 5 + 2*2 = 9 days.
				double leadtime=Convert.ToDouble(mrp+Convert.ToInt32(qty/unit)*change);
				DataRow sRow=m_suptable.NewRow();
				sRow["物料编号"]=Row["物料编号"];
				sRow["供需日期"]=Row["供需日期"];
				sRow["优先级别"]=0;
				sRow["令单形态"]="4";
				sRow["预测单号"]=Row["预测单号"];
				sRow["行号"]=Row["预测行号"];
				sRow["审核单号"]="GEN"+Convert.ToString(m_lastmps%1000000).PadLeft(6,'0');
				m_lastmps++;
				sRow["审核行号"]=1;
				// Supply gets 99 minus the item's 低位代码 and each child one less, e.g. 3 gives 96
				// and 95.
				sRow["低位代码"]=99-Convert.ToInt32(m_sysrow["低位代码"]);
				// Start date is the due date minus lead time, moved onto the work calendar by
				// RelDate.
				sRow["审核日期"]=RelDate(Convert.ToDateTime(Row["供需日期"]).AddDays(-leadtime));
				sRow["MPS件"]=m_sysrow["MPS件"];
				sRow["截止日期"]="1900-1-1";
				sRow["令单余量"]=qty;
				sRow["毛需求量"]=0;
				sRow["净需求量"]=0;
				sRow["重规划日"]="1900-1-1";
				sRow["重规划量"]=0;
				sRow["备注"]="MRP";
				sRow["令单原量"]=qty;
				sRow["预约数量"]=0;
				sRow["pegno"]="";
				sRow["pegseq"]=0;
				m_suptable.Rows.Add(sRow);
				//预测表与令单列表关系记录
				DataRow rRow=m_reltemp.NewRow();
				rRow["relno"]=sRow["审核单号"];
				rRow["relseq"]=sRow["审核行号"];
				rRow["no"]=Row["审核单号"].Equals("*********")?Row["预测单号"]:Row["审核单号"];
				rRow["seq"]=Row["审核单号"].Equals("*********")?Row["预测行号"]:Row["审核行号"];
				rRow["sdate"]=Row["供需日期"];
				rRow["part"]=Row["物料编号"];
				rRow["qty"]=Row["令单余量"];
				rRow["demtype"]=Row["令单形态"];
				rRow["suptype"]=sRow["令单形态"];
				rRow["mpsok"]="Y";
				m_reltemp.Rows.Add(rRow);
				// BOM lines for this item whose configuration matches the demand's 产品配制 and whose
				// effective window covers the start date.
				ArrayList childrows=GetChildRows(Convert.ToString(sRow["物料编号"]),Convert.ToString(Row["产品配制"]),Convert.ToDateTime(sRow["审核日期"]));
				for(int i=0;i<childrows.Count;i++)
				{
					// A null or zero 结构批量 is treated as 1.
					double baseqty=(((DataRow)childrows[i])["结构批量"].GetType()!=typeof(System.DBNull))?Convert.ToDouble(((DataRow)childrows[i])["结构批量"]):0;
					baseqty=baseqty==0?1:baseqty;
					DataRow dRow=m_demtable.NewRow();
					dRow["物料编号"]=((DataRow)childrows[i])["子项编号"];
					// Children are due on the parent's start date.
					dRow["供需日期"]=sRow["审核日期"];
					dRow["优先级别"]=0;
					dRow["令单形态"]="9";
					dRow["预测单号"]=sRow["预测单号"];
					dRow["预测行号"]=sRow["行号"];
					dRow["审核单号"]=sRow["审核单号"];
					dRow["审核行号"]=sRow["审核行号"];
					dRow["低位代码"]=Convert.ToInt32(sRow["低位代码"])-1;
					dRow["审核日期"]="1900-1-1";
					dRow["MPS件"]="Y";
					dRow["截止日期"]="1900-1-1";
					// Child quantity is parent quantity times 使用数量 over 结构批量, e.g. 60 * 2 / 4 =
					// 30.
					dRow["令单余量"]=Convert.ToDouble(sRow["令单余量"])*Convert.ToDouble(((DataRow)childrows[i])["使用数量"])/baseqty;
					dRow["毛需求量"]=0;
					dRow["净需求量"]=0;
					dRow["重规划日"]="1900-1-1";
					dRow["重规划量"]=0;
					dRow["备注"]="MRP";
					dRow["令单原量"]=dRow["令单余量"];
					dRow["分配数量"]=0;
					dRow["物料编号2"]="******";
					dRow["供需日期2"]="2099-12-31";
					dRow["令单形态2"]=dRow["令单形态"];
					dRow["wkqty"]=dRow["令单余量"];
					dRow["前缀编号"]=dRow["审核单号"];
					dRow["前缀行号"]=dRow["审核行号"];
					dRow["产品配制"]=Row["产品配制"];
					// Child demand goes straight into the result table, not m_demtemp, so this
					// pass does not plan it further.
					m_demtable.Rows.Add(dRow);
				}
			}
			foreach(DataRow Row in m_suptemp.Rows)
			{
				// Existing supply is not allocated on this path, so each row is reported with its
				// whole 令单余量 as a negative 重规划量.
				Row["重规划量"]=-Convert.ToDouble(Row["令单余量"]);
				m_suptable.Rows.Add(Row.ItemArray);
			}
		}
		/// <summary>
		/// caculating the supply from multiple demands(O group).
		/// 2计算系列供应量LP按令单合并.
		/// </summary>
		private void CalSecond()
		{//2计算系列供应量LP按令单合并(直接把供应插入供应表, 对LP)
			CalByFence();
			CalByOnhand();//穷尽现有库存
			// Takes the first remaining row each pass and moves it out at the end, so the loop
			// ends when m_demtemp is empty; each demand row gets its own planned supply.
			for(;m_demtemp.Rows.Count>0;)
			{
				DataRow demRow=m_demtemp.Rows[0];
				int mrp=Convert.ToInt32(m_sysrow["MRP提前期"]);
				int change=Convert.ToInt32(m_sysrow["变动提前期"]);
				double min=Convert.ToInt32(m_sysrow["最小订货量"]);
				double max=Convert.ToInt32(m_sysrow["最大订货量"]);
				max=max==0?999999:max;
				int unit=Convert.ToInt32(m_sysrow["变动基数"]);
				unit=unit==0?1:unit;
				double baseq=Convert.ToDouble(m_sysrow["订货基数"]);
				baseq=baseq==0?1:baseq;
				// Same quantity and lead-time rules as CalThird.
				double qty=Convert.ToDouble(demRow["wkqty"]);
				qty=qty<min?min:qty;
				qty=Convert.ToDouble(Math.Ceiling(Convert.ToDouble(qty/baseq)))*baseq;
				qty=qty>max?max:qty;
				qty=(m_sysrow["切除尾数"].Equals("Y"))?Math.Round(qty):qty;
				double leadtime=Convert.ToDouble(mrp+Convert.ToInt32(qty/unit)*change);
				DataRow sRow=m_suptable.NewRow();
				sRow["物料编号"]=demRow["物料编号"];
				sRow["供需日期"]=demRow["供需日期"];
				sRow["优先级别"]=0;
				sRow["令单形态"]="4";
				sRow["预测单号"]=demRow["预测单号"];
				sRow["行号"]=demRow["预测行号"];
				sRow["审核单号"]="GEN"+Convert.ToString(m_lastmps%1000000).PadLeft(6,'0');
				m_lastmps++;
				sRow["审核行号"]=1;
				sRow["低位代码"]=99-Convert.ToInt32(m_sysrow["低位代码"]);
				sRow["审核日期"]=RelDate(Convert.ToDateTime(demRow["供需日期"]).AddDays(-leadtime));
				sRow["MPS件"]=m_sysrow["MPS件"];
				sRow["截止日期"]="1900-1-1";
				sRow["令单余量"]=qty;
				sRow["毛需求量"]=0;
				sRow["净需求量"]=0;
				sRow["重规划日"]="1900-1-1";
				sRow["重规划量"]=0;
				sRow["备注"]="MRP";
				sRow["令单原量"]=qty;
				sRow["预约数量"]=0;
				sRow["pegno"]="";
				sRow["pegseq"]=0;
				m_suptable.Rows.Add(sRow);
				//预测表与令单列表关系记录
				DataRow rRow=m_reltemp.NewRow();
				rRow["relno"]=sRow["审核单号"];
				rRow["relseq"]=sRow["审核行号"];
				rRow["no"]=demRow["审核单号"].Equals("*********")?demRow["预测单号"]:demRow["审核单号"];
				rRow["seq"]=demRow["审核单号"].Equals("*********")?demRow["预测行号"]:demRow["审核行号"];
				rRow["sdate"]=demRow["供需日期"];
				rRow["part"]=demRow["物料编号"];
				rRow["qty"]=demRow["令单余量"];
				rRow["demtype"]=demRow["令单形态"];
				rRow["suptype"]=sRow["令单形态"];
				rRow["mpsok"]="Y";
				m_reltemp.Rows.Add(rRow);
				ArrayList childrows=GetChildRows(Convert.ToString(sRow["物料编号"]),Convert.ToString(demRow["产品配制"]),Convert.ToDateTime(sRow["审核日期"]));
				for(int i=0;i<childrows.Count;i++)
				{
					double baseqty=(((DataRow)childrows[i])["结构批量"].GetType()!=typeof(System.DBNull))?Convert.ToDouble(((DataRow)childrows[i])["结构批量"]):0;
					baseqty=baseqty==0?1:baseqty;
					DataRow dRow=m_demtable.NewRow();
					dRow["物料编号"]=((DataRow)childrows[i])["子项编号"];
					dRow["供需日期"]=sRow["审核日期"];
					dRow["优先级别"]=0;
					dRow["令单形态"]="9";
					dRow["预测单号"]=sRow["预测单号"];
					dRow["预测行号"]=sRow["行号"];
					dRow["审核单号"]=sRow["审核单号"];
					dRow["审核行号"]=sRow["审核行号"];
					dRow["低位代码"]=Convert.ToInt32(sRow["低位代码"])-1;
					dRow["审核日期"]="1900-1-1";
					dRow["MPS件"]="Y";
					dRow["截止日期"]="1900-1-1";
					dRow["令单余量"]=Convert.ToDouble(sRow["令单余量"])*Convert.ToDouble(((DataRow)childrows[i])["使用数量"])/baseqty;
					dRow["毛需求量"]=0;
					dRow["净需求量"]=0;
					dRow["重规划日"]="1900-1-1";
					dRow["重规划量"]=0;
					dRow["备注"]="MRP";
					dRow["令单原量"]=dRow["令单余量"];
					dRow["分配数量"]=0;
					dRow["物料编号2"]="******";
					dRow["供需日期2"]="2099-12-31";
					dRow["令单形态2"]=dRow["令单形态"];
					dRow["wkqty"]=dRow["令单余量"];
					dRow["前缀编号"]=dRow["审核单号"];
					dRow["前缀行号"]=dRow["审核行号"];
					dRow["产品配制"]=demRow["产品配制"];
					m_demtable.Rows.Add(dRow);
				}
				// Marking the row and then moving it via Select sends it to the result table,
				// which shrinks m_demtemp for the next pass.
				demRow["remove"]=true;
				DataRow[] rows=m_demtemp.Select("remove=true");
				foreach(DataRow row in rows)
				{
					m_demtable.Rows.Add(row.ItemArray);
					row.Delete();
				}
			}
			foreach(DataRow Row in m_suptemp.Rows)
			{
				// Untouched supply is reported the same way as in CalThird.
				Row["重规划量"]=-Convert.ToDouble(Row["令单余量"]);
				m_suptable.Rows.Add(Row.ItemArray);
			}
		}
		/// <summary>
		/// casting not fenced.
		/// </summary>
		private void CalByFence()
		{
			foreach(DataRow Row in m_demtemp.Rows)
			{
				// Source 1 drops 令单形态 7 rows and source 2 drops 形态 6 rows; continue skips the
				// steps below, so other rows of those sources keep wkqty and 净需求量 as loaded.
				switch(Row["预测来源"].ToString())
				{
					case "1":
						if(Row["令单形态"].Equals("7"))
						{
							Row["remove"]=true;
							Row["净需求量"]=0;
							Row["wkqty"]=0;
						}
						continue;
					case "2":
						if(Row["令单形态"].Equals("6"))
						{
							Row["remove"]=true;
							Row["净需求量"]=0;
							Row["wkqty"]=0;
						}
						continue;
				}
				// For all other sources, 形态 6 and 7 rows take their full 令单余量 as net need, and the
				// working quantity starts at 令单余量.
				if(Row["令单形态"].Equals("6") || Row["令单形态"].Equals("7"))
				{//预测,订单计划
					Row["净需求量"]=Row["令单余量"];
				}
				Row["wkqty"]=Row["令单余量"];
			}
			// Rows dropped by the fence go straight to the result table with zero wkqty.
			DataRow[] Rows=m_demtemp.Select("remove=true");
			foreach(DataRow Row in Rows)
			{//无需求直接插入MPS完成列表
				m_demtable.Rows.Add(Row.ItemArray);
				Row.Delete();
			}
		}
		/// <summary>
		/// actual not stock.
		/// </summary>
		private void CalByOnhand()
		{
			// A null on-hand or safety stock counts as 0; with no positive on-hand, nothing is
			// netted.
			double	onhand=m_sysrow["现有数量"].GetType()==typeof(System.DBNull)?0:Convert.ToDouble(m_sysrow["现有数量"]),
          	   		stock=m_sysrow["安全库存"].GetType()==typeof(System.DBNull)?0:Convert.ToDouble(m_sysrow["安全库存"]),		
					qty;
			if(onhand>0)
			{
				foreach(DataRow Row in m_demtemp.Rows)
				{
					// Stock at or below the safety level is not consumed.
					if(onhand<=stock)
					{
						break;
					}
					qty=Convert.ToDouble(Row["wkqty"]);
  					// Whole demand covered while keeping safety stock: consume it and mark the row
  					// done.
  					if(onhand>=qty+stock)
  					{
  						onhand-=qty;
  						Row["wkqty"]=0;
  						Row["remove"]=true;
  					}
					else
					{
						// Partial cover: wkqty becomes demand minus on-hand plus safety stock, and
						// netting stops; e.g. on-hand 100, safety 20, demands 50 and 60: the first
						// is covered leaving 50, and the second becomes 60 - 50 + 20 = 30.
						qty-=onhand;
						qty+=stock;
						onhand=0;
						Row["wkqty"]=qty;
						break;
					}
				}
				DataRow[] Rows=m_demtemp.Select("remove=true");
				foreach(DataRow Row in Rows)
				{//把其中的数据插入到m_demtable"mps完成表"
					m_demtable.Rows.Add(Row.ItemArray);
					Row.Delete();
				}
			}
		}
		/// <summary>
		/// This walks the work calendar newest first (the caller loads it in no order). It returns
		/// the date itself when the date matches a calendar day, and returns the first calendar day
		/// that comes before the date otherwise. If no earlier day is found the date is returned
		/// unchanged.
		/// </summary>
		private DateTime RelDate(DateTime date)
		{//接近当前日期的工作日期
			// Both branches return, so the first calendar day at or before the date ends the walk;
			// days after the date give a negative difference and are passed over.
			foreach(DataRow Row in m_worktemp.Select("", "公历日期 DESC"))
			{
				DateTime worktem=Convert.ToDateTime(Row["公历日期"]);
				TimeSpan ts=date-worktem;
				// Differences are rounded to whole days, so a calendar entry less than half a day
				// away counts as the same day, and the date keeps its own time.
				if(Math.Round(ts.TotalDays)==0)
				{
					return date;//刚好开始日为工作日
				}
				else if(Math.Round(ts.TotalDays)>0)
				{
					return worktem;
				}
			}
			return date;
		}
		
		private ArrayList GetChildRows(string part,string confect,DateTime date)
		{
			// Single quotes in the part are doubled for the Select filter; a null part formats as
			// an empty string.
			DataRow[] rows=m_bomtemp.Select(string.Format("父项编号='{0}'",part==null?part:part.Replace("'","''")));
			ArrayList childs=new ArrayList(rows.Length);
			foreach(DataRow Row in rows)
			{
				DateTime Begdate=Convert.ToDateTime(Row["生效日期"]),Enddate=Convert.ToDateTime(Row["失效日期"]);
				bool configok=BlurCompare(confect,Convert.ToString(Row["产品配制"]));
				TimeSpan dayItemp1=date-Begdate,dayItemp2=date-Enddate;//结构有效期内(在时间段内)
				// Both bounds are inclusive after rounding to whole days.
				if(configok && Math.Round(dayItemp1.TotalDays)>=0 && Math.Round(dayItemp2.TotalDays)<=0)
				{
					childs.Add(Row);
				}
			}
			return childs;
		}
		private bool BlurCompare(string strSource,string strContainer)
		{
			// An empty BOM configuration matches any demand; an empty demand configuration matches
			// only that case.
			if(strContainer.Trim()=="") return true;
			if(strSource.Trim()=="") return false;
			// Each comma item of the demand configuration must appear among the BOM line's trimmed
			// items, e.g. A,B matches A, B, C but A,D does not.
			string[] strSourceTemp=strSource.Split(new char[1]{','});
			string[] strContainerTemp=strContainer.Split(new char[1]{','});
			ArrayList strList=new ArrayList();
			foreach(string item in strContainerTemp)
			{
				strList.Add(item.Trim());
			}
			foreach(string str in strSourceTemp)
			{
				if(!strList.Contains(str.Trim())) return false;
			}
			return true;
		}
		private void DoPEUnion(DataRow Row,DataTable Table)
		{
			double wkqty=0;
			string filter;
			// The window runs from the first row's date through that date plus 供应期间 days, both
			// inclusive, and is compared as short date strings in the filter.
			DateTime fromdate=Convert.ToDateTime(Row["供需日期"]);
			DateTime todate=fromdate.AddDays(Convert.ToDouble(m_sysrow["供应期间"]));
			filter=string.Format("供需日期>=#{0}# and 供需日期<=#{1}#",fromdate.ToShortDateString(),todate.ToShortDateString());
			DataRow[] rows=Table.Select(filter);
			// Each row in the window, the first row included, is zeroed and marked, and then the
			// first row alone receives the sum.
			foreach(DataRow row in rows)
			{
				wkqty+=Convert.ToDouble(row["wkqty"]);
				row["wkqty"]=0; 
				row["remove"]=true;
			}
			Row["wkqty"]=wkqty;
		}
		private void DoUnionOrders(DataTable Table)
		{
			double wkqty=0;
			object anabill=Table.Rows[0]["预测单号"];
			foreach(DataRow row in Table.Rows)
			{
				if(row["预测单号"].Equals(anabill))
				{
					wkqty+=Convert.ToDouble(row["wkqty"]);
					row["wkqty"]=0;
					row["remove"]=true;
				}
			}
			Table.Rows[0]["wkqty"]=wkqty;
		}
		private void DoPlanSupply(DataRow Row)
		{
			// Turns one demand row into a planned supply using the same rules as CalThird, except
			// that zero quantity skips the rules and gets a fixed start date and no children.
			int mrp=Convert.ToInt32(m_sysrow["MRP提前期"]);
			int change=Convert.ToInt32(m_sysrow["变动提前期"]);
			int unit;//变动基数
			double	min=Convert.ToInt32(m_sysrow["最小订货量"]),
					max=Convert.ToInt32(m_sysrow["最大订货量"]),
					qty,baseq,leadtime;
			max=max==0?999999:max;
			unit=Convert.ToInt32(m_sysrow["变动基数"]);
			unit=unit==0?1:unit;
			baseq=Convert.ToDouble(m_sysrow["订货基数"]);
			baseq=baseq==0?1:baseq;
			if(Row["令单形态"].Equals("7"))
			{
				Row["净需求量"]=Row["令单余量"];
			}
			qty=Convert.ToDouble(Row["wkqty"]);
			// Zero stays zero so that rows emptied by the merge are not raised to the minimum
			// order quantity.
			if(qty!=0)
			{
				qty=qty<min?min:qty;
				qty=Convert.ToDouble(Math.Ceiling(Convert.ToDouble(qty/baseq)))*baseq;
				qty=qty>max?max:qty;
				qty=(m_sysrow["切除尾数"].Equals("Y"))?Math.Round(qty):qty;
			}
			leadtime=Convert.ToDouble(mrp+Convert.ToInt32(qty/unit)*change);
			DataRow sRow=m_suptable.NewRow();
			sRow["物料编号"]=Row["物料编号"];
			sRow["供需日期"]=Row["供需日期"];
			sRow["优先级别"]=0;
			sRow["令单形态"]="4";
			sRow["预测单号"]=Row["预测单号"];
			sRow["行号"]=Row["预测行号"];
			sRow["审核单号"]="GEN"+Convert.ToString(m_lastmps%1000000).PadLeft(6,'0');
			m_lastmps++;
			sRow["审核行号"]=1;
			sRow["低位代码"]=99-Convert.ToInt32(m_sysrow["低位代码"]);
			sRow["审核日期"]=(qty==0)?new DateTime(1900,1,1):RelDate(Convert.ToDateTime(Row["供需日期"]).AddDays(-leadtime));
			sRow["MPS件"]=m_sysrow["MPS件"];
			sRow["截止日期"]=	"1900-1-1";
			sRow["令单余量"]=qty;
			sRow["毛需求量"]=0;	
			sRow["净需求量"]=0;
			sRow["重规划日"]=	"1900-1-1";
			sRow["重规划量"]=0;	
			sRow["备注"]= "MRP";
			sRow["令单原量"]=qty;
			sRow["预约数量"]=0;
			sRow["pegno"]="";
			sRow["pegseq"]=0;
			m_suptable.Rows.Add(sRow);
			//预测表与令单列表关系记录
			DataRow rRow=m_reltemp.NewRow();
			rRow["relno"]=sRow["审核单号"];
			rRow["relseq"]=sRow["审核行号"];
			rRow["no"]=Row["审核单号"].Equals("*********")?Row["预测单号"]:Row["审核单号"];
			rRow["seq"]=Row["审核单号"].Equals("*********")?Row["预测行号"]:Row["审核行号"];
			rRow["sdate"]=Row["供需日期"];
			rRow["part"]=Row["物料编号"];
			rRow["qty"]=Row["令单余量"];
			rRow["demtype"]=Row["令单形态"];
			rRow["suptype"]=sRow["令单形态"];
			rRow["mpsok"]="Y";
			m_reltemp.Rows.Add(rRow);
			if(qty==0)
			{//子计划数,行qty=0就返回
				return;
			}
			//另子计划(bom)
			ArrayList childrows=GetChildRows(Convert.ToString(sRow["物料编号"]),Convert.ToString(Row["产品配制"]),Convert.ToDateTime(sRow["审核日期"]));
			for(int i=0;i<childrows.Count;i++)
			{
				// Same BOM explosion and child-quantity rule as CalThird.
				double baseqty=(((DataRow)childrows[i])["结构批量"].GetType()!=typeof(System.DBNull))?Convert.ToDouble(((DataRow)childrows[i])["结构批量"]):0;
				baseqty=baseqty==0?1:baseqty;
				DataRow dRow=m_demtable.NewRow();
				dRow["物料编号"]=((DataRow)childrows[i])["子项编号"];
				dRow["供需日期"]=sRow["审核日期"];
				dRow["优先级别"]=0;
				dRow["令单形态"]="9";
				dRow["预测单号"]=sRow["预测单号"];
				dRow["预测行号"]=sRow["行号"];
				dRow["审核单号"]=sRow["审核单号"];
				dRow["审核行号"]=sRow["审核行号"];
				dRow["低位代码"]=Convert.ToInt32(sRow["低位代码"])-1;
				dRow["审核日期"]="1900-1-1";
				dRow["MPS件"]="Y";
				dRow["截止日期"]="1900-1-1";
				dRow["令单余量"]=Convert.ToDouble(sRow["令单余量"])*Convert.ToDouble(((DataRow)childrows[i])["使用数量"])/baseqty;
				dRow["毛需求量"]=0;
				dRow["净需求量"]=0;
				dRow["重规划日"]="1900-1-1";
				dRow["重规划量"]=0;
				dRow["备注"]="MRP";
				dRow["令单原量"]=dRow["令单余量"];
				dRow["分配数量"]=0;
				dRow["物料编号2"]="******";
				dRow["供需日期2"]="2099-12-31";
				dRow["令单形态2"]=dRow["令单形态"];
				dRow["wkqty"]=dRow["令单余量"];
				dRow["前缀编号"]=dRow["审核单号"];
				dRow["前缀行号"]=dRow["审核行号"];
				dRow["产品配制"]=Row["产品配制"];
				m_demtable.Rows.Add(dRow);
			}
		}
	}
}
