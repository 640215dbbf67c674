/*
 * Plans one part's material requirements from its parameter row, its open demand rows and its open
 * supply rows. Working copies of demand and supply are consumed in date order: demand is netted
 * against on-hand stock, and under the PE policy also against existing supply. Each remaining
 * demand then gets a generated planned supply order, sized by the lot rules and moved back by the
 * lead time on the work calendar. One BOM level below that order is exploded into new demand rows.
 * Settled rows move from the working tables to the result tables, and every supply-to-demand link
 * is recorded in the relation table. Callers construct the object, set WordTable, BomTable and
 * LastMps, call CalSpread once, then read the result properties.
 */
using System;
using System.Data;
using System.Collections;

namespace brametra
{
	/// <summary>
	/// 物料需求计划（MRP）的核心处理类
	/// </summary>
	public class Mrp
	{
		/// <summary>
		/// 上次规划流水号
		/// </summary>
		private int m_lastmps = 0;

		/// <summary>
		/// 系统参数and物料参数
		/// </summary>
		private DataRow m_sysrow;
		/// <summary>
		/// Working demand rows not yet settled; each row is deleted once it has been copied to
		/// m_demtable.
		/// </summary>
		private DataTable m_demtemp;
		/// <summary>
		/// Result demand rows: settled input demand plus the child demand generated from BOM
		/// explosion.
		/// </summary>
		private DataTable m_demtable;
		/// <summary>
		/// Working supply rows not yet fully reserved; rows are deleted once copied to m_suptable.
		/// </summary>
		private DataTable m_suptemp;
		private DataTable m_suptable;
		/// <summary>
		/// 工作日
		/// </summary>
		private DataTable m_worktemp;
		/// <summary>
		/// BOM表
		/// </summary>
		private DataTable m_bomtemp;
		/// <summary>
		/// 子母件关系
		/// </summary>
		private DataTable m_reltemp;
		/// <summary>
		/// Seed for numbering generated supply orders; it is incremented once per generated order,
		/// so reading it after CalSpread gives the next free number.
		/// </summary>
		public int LastMps
		{
			get{return m_lastmps;}
			set{m_lastmps=value;}
		}
		public DataTable DemandTable
		{
			get
			{
				// The working column is dropped before copying, and Remove throws
				// ArgumentException once the column is gone, so this getter works only once. It
				// must also come after CalSpread, which copies ItemArrays that still include the
				// column.
				m_demtable.Columns.Remove("remove");
				return m_demtable.Copy();
			}
		}
		public DataTable WordTable
		{
			// Needs a 公历日期 column; RelDate reads it whenever a planned order is dated, so it must
			// be set before CalSpread.
			set{m_worktemp=value;}
		}
		public DataTable BomTable
		{
			// GetChildRows reads 父项编号, 子项编号, 生效日期, 失效日期 and 产品配制 from it, and the explosion reads
			// 使用数量 and 结构批量; it must be set before CalSpread.
			set{m_bomtemp=value;}
		}
		public DataTable SupplyTable
		{
			get
			{
				m_suptable.Columns.Remove("remove");
				return m_suptable.Copy();
			}
	}
		public DataTable RelationTable
		{
			get
			{
				return m_reltemp.Copy();
			}
		}
		/// <summary>
		/// 带初始值的构造函数
		/// </summary>
		public Mrp(DataRow Row,DataTable DemandTable,DataTable SupplyTable)
		{
			m_sysrow = Row;
			// Copies leave the caller's tables untouched; the added remove flag marks rows ready
			// to move to the results.
			m_demtemp = DemandTable.Copy();
			m_demtemp.Columns.Add("remove",typeof(Boolean));
			// Clone copies the schema only, remove column included, so a working row's ItemArray
			// fits the result table.
			m_demtable = m_demtemp.Clone();
			m_suptemp = SupplyTable.Copy();
			m_suptemp.Columns.Add("remove",typeof(Boolean));
			m_suptable = m_suptemp.Clone();
			m_reltemp = new DataTable();
			m_reltemp.Columns.Add("relno",typeof(System.String));
			m_reltemp.Columns.Add("relseq",typeof(int));
			m_reltemp.Columns.Add("no",typeof(System.String));
			m_reltemp.Columns.Add("seq",typeof(int));
			m_reltemp.Columns.Add("part",typeof(System.String));
			m_reltemp.Columns.Add("sdate",typeof(DateTime));
			m_reltemp.Columns.Add("qty",typeof(double));
			m_reltemp.Columns.Add("demtype",typeof(System.String));
			m_reltemp.Columns.Add("suptype",typeof(System.String));
			m_reltemp.Columns.Add("mpsok",typeof(System.String));
			// Adding a second link with the same supply number, supply line, demand number, demand
			// line and date throws ConstraintException.
			m_reltemp.PrimaryKey = new DataColumn[]{m_reltemp.Columns["relno"],m_reltemp.Columns["relseq"],m_reltemp.Columns["no"]
				,m_reltemp.Columns["seq"],m_reltemp.Columns["sdate"]};
		}
		/// <summary>
		/// 析构函数
		/// </summary>
		~Mrp()
		{
			m_demtemp.Clear();
			m_demtable.Clear();
			m_suptemp.Clear();
			m_suptable.Clear();
			// 工作日 and BOM are the caller's tables, shared by every part's Mrp: not cleared here
			m_reltemp.Clear();
		}
		/// <summary>
		/// 计算出需求和供应，并分配关系
		/// </summary>
		public void CalSpread()
		{
			// 计算结果只针对LP&单独产生令单处理
			if(m_sysrow["供需政策"].Equals("PE"))
			{
				// PE: demand is netted against stock, then against existing supply, then grouped
				// by period before planning.
				CalFirst();
			}
			else if(m_sysrow["供需政策"].Equals("LP") && m_sysrow["是否合并"].Equals("Y"))
			{
				// LP with merging: on-hand netting, then one planned order per remaining demand
				// row, each demand row being moved to the results.
				CalSecond();
			}
			else
			{
				// Every other combination: on-hand netting, then one planned order per remaining
				// demand row; existing supply is not reserved.
				CalThird();
			}
		}
		private void CalFirst()
		{
			// Order matters: stock reduces wkqty first, so supply and planned orders only cover
			// what stock leaves.
			CalByOnhand();	// 先算出现有库存
			CalBySupply();	// 先用计划外供应求解计划
			while(m_demtemp.Rows.Count>0)
			{
				// Folds every demand inside the supply period starting at the first row into that
				// row; all of them end up flagged remove.
				DoPEUnion(m_demtemp.Rows[0],m_demtemp);
				foreach(DataRow demrow in m_demtemp.Rows)
				{
					// The grouped first row carries the total. The other flagged rows have wkqty
					// 0, so DoPlanSupply records zero-quantity supply for them without children.
					if(demrow["remove"].Equals(true))
						DoPlanSupply(demrow);
				}
				// Moves the whole group to the results; the loop ends once every working demand
				// row has been deleted.
				DataRow[] newrows = m_demtemp.Select("wkqty=0 or remove=true");
				foreach(DataRow row in newrows)
				{
					m_demtable.Rows.Add(row.ItemArray);
					row.Delete();
				}			
			}
		}
		/// <summary>
		/// Reserves existing supply against demand, both in table order. Example: supply remaining
		/// 100 and reserved 0, demands of 30, 50 and 40. The first two are covered (reserved 80,
		/// 重规划量 -20). The third leaves 20 open, and the supply row, now fully reserved, moves out.
		/// </summary>
		private void CalBySupply()
		{
			// Ends when the demand runs out: the supply still in m_suptemp is what is left over
			while(m_suptemp.Rows.Count>0 && m_demtemp.Rows.Count>0)
			{
				// Only the first demand a supply row touches sets its 重规划日.
				bool flagsup = true;
				DataRow suprow = m_suptemp.Rows[0];
				while(m_demtemp.Rows.Count>0)
				{
					DataRow demrow = m_demtemp.Rows[0];
					// A supply row with nothing left unreserved is moved out as it is (else below)
					if(Convert.ToDouble(suprow["令单余量"])-Convert.ToDouble(suprow["预约数量"])!=0)
					{
						if(flagsup) // 第一次设置预约数量
						{
							suprow["重规划日"] = demrow["供需日期"];
							flagsup = false;
						}
						// Enough unreserved supply covers the whole demand row, and the inner loop
						// goes on with the next demand against the same supply.
						if(Convert.ToDouble(suprow["令单余量"])-Convert.ToDouble(suprow["预约数量"])>=
							Convert.ToDouble(demrow["wkqty"]))		//当有剩余时，直接使用剩余量得到平衡
						{
							suprow["预约数量"] = Convert.ToDouble(suprow["预约数量"])+
								Convert.ToDouble(demrow["wkqty"]);
							// A negative value is the part of the supply still unreserved.
							suprow["重规划量"] = Convert.ToDouble(suprow["预约数量"])-Convert.ToDouble(suprow["令单余量"]);
							demrow["wkqty"] = 0;
							demrow["remove"] = true;
							RecSup2Dem(suprow,demrow);
							m_demtable.Rows.Add(demrow.ItemArray);
							demrow.Delete();
						}
						else							//当无剩余时，则需求减少后表结束
						{
							// The demand keeps only the shortfall and stays first in the table for
							// the next supply row.
							demrow["wkqty"] = Convert.ToDouble(demrow["wkqty"]) -
								(Convert.ToDouble(suprow["令单余量"])-Convert.ToDouble(suprow["预约数量"]));
							suprow["预约数量"] = suprow["令单余量"];
							suprow["重规划量"] = 0;
							suprow["remove"] = true;
							RecSup2Dem(suprow,demrow);
							m_suptable.Rows.Add(suprow.ItemArray);
							suprow.Delete();
							break;
						}
					}
					else
					{
						// A supply row with nothing left to reserve moves out as it is.
						m_suptable.Rows.Add(suprow.ItemArray);
						suprow.Delete();
						break;
					}
				}
			}
			// 表明还有富余量
			foreach(DataRow suprow in m_suptemp.Rows)
			{
				// Supply rows left over are copied with 重规划量 equal to reserved minus remaining
				// (negative when part is unused), but they stay in m_suptemp.
				suprow["重规划量"] = Convert.ToDouble(suprow["预约数量"])-Convert.ToDouble(suprow["令单余量"]);
				m_suptable.Rows.Add(suprow.ItemArray);
			}
		}
		/// <summary>
		/// The link stores the demand's 令单余量, not the amount reserved. no and seq come from the
		/// forecast fields when 审核单号 equals the asterisk string.
		/// </summary>
		private void RecSup2Dem(DataRow supRow,DataRow demRow)
		{
			DataRow row = m_reltemp.NewRow();
			row["relno"] = supRow["审核单号"];
			row["relseq"] = supRow["审核行号"];
			row["no"] = demRow["审核单号"].Equals("*********")?demRow["预测单号"]:demRow["审核单号"];
			row["seq"] = demRow["审核单号"].Equals("*********")?demRow["预测行号"]:demRow["审核行号"];
			row["part"] = demRow["物料编号"];
			row["sdate"] = demRow["供需日期"];
			row["qty"] = demRow["令单余量"];
			row["demtype"] = demRow["令单形态"];
			row["suptype"] = supRow["令单形态"];
			row["mpsok"] = m_sysrow["MPS件"];
			m_reltemp.Rows.Add(row);
		}
		private void CalThird()		// MPS展开处理
		{
			// 不考虑MPS 展开bom的考虑
			CalByOnhand();
			// 不同于PE中的，此处直接每个需求一个供应		
			foreach(DataRow demrow in m_demtemp.Rows)
			{
				int advance = Convert.ToInt32(m_sysrow["MRP提前期"]);
				int chgadvance = Convert.ToInt32(m_sysrow["变动提前期"]);
				// Minimum and maximum pass through Convert.ToInt32, so fractional values are
				// rounded. A zero maximum means no cap, and a zero 变动基数 or 订货基数 is treated as 1.
				double minc = Convert.ToInt32(m_sysrow["最小订货量"]);
				double maxc = Convert.ToInt32(m_sysrow["最大订货量"]);
				maxc = maxc==0?999999:maxc;
				int chginc = Convert.ToInt32(m_sysrow["变动基数"]);
				chginc = chginc==0?1:chginc;
				double orderb = Convert.ToDouble(m_sysrow["订货基数"]);
				orderb = orderb==0?1:orderb;
				// 毛需求量和净需求量相等
				if(demrow["令单形态"].Equals("7"))	// bom
				{
					demrow["净需求量"] = demrow["令单余量"];
				}
				double q1 = Convert.ToDouble(demrow["wkqty"]);
				// Example: wkqty 23, minimum 30, base 25 gives 30, then ceil(30/25)*25 = 50. The
				// cap is applied after rounding, so a capped quantity need not be a multiple of
				// the base.
				q1 = q1<minc?minc:q1;
				q1 = (Convert.ToDouble(Math.Ceiling(Convert.ToDouble(q1/orderb))))*orderb;
				q1 = q1>maxc?maxc:q1;
				q1 = m_sysrow["切除尾数"].Equals("Y")?Math.Round(q1):q1;
				
				// Lead time in days: fixed days plus variable days per 变动基数 units. Convert.ToInt32
				// rounds half to even, so with base 20 a quantity of 50 counts 2 steps, not 3.
				double i1 = Convert.ToDouble(advance) + Convert.ToInt32(q1/chginc)*chgadvance;
				DataRow suprow = m_suptable.NewRow();
				suprow["物料编号"] = demrow["物料编号"];
				suprow["供需日期"] = demrow["供需日期"];
				suprow["优先级别"] = 0;
				suprow["令单形态"] = "4";				// 4 PLPO
				suprow["预测单号"] = demrow["预测单号"];
				suprow["行号"] = demrow["预测行号"];
				// Order number from the last six digits of the counter, zero-padded: 1234567 gives
				// GEN234567, so numbers repeat every 1000000.
				suprow["审核单号"] = "GEN" + Convert.ToString(m_lastmps%1000000).PadLeft(6,'0');
				m_lastmps ++;
				suprow["审核行号"] = 1;
				// Supply low-level code counts down from 99; the child demand below gets one less.
				suprow["低位代码"] = 99 - Convert.ToInt32(m_sysrow["低位代码"]);
				// Start date is the demand date minus the lead time, snapped to the work calendar.
				suprow["审核日期"] = RelDate(Convert.ToDateTime(demrow["供需日期"]).AddDays(-i1));
				suprow["MPS件"] = m_sysrow["MPS件"];
				suprow["截止日期"] = "1900-1-1";
				suprow["令单余量"] = q1;
				suprow["毛需求量"] = 0;
				suprow["净需求量"] = 0;
				suprow["重规划日"] = "1900-1-1";
				suprow["重规划量"] = 0;
				suprow["备注"] = "MRP";
				suprow["令单原量"] = q1;
				suprow["预约数量"] = 0;
				suprow["pegno"] = "";
				suprow["pegseq"] = 0;
				m_suptable.Rows.Add(suprow);
				DataRow relrow = m_reltemp.NewRow();
				relrow["relno"] = suprow["审核单号"];
				relrow["relseq"] = suprow["审核行号"];
				relrow["no"] = demrow["审核单号"].Equals("*********")?demrow["预测单号"]:demrow["审核单号"];
				relrow["seq"] = demrow["审核单号"].Equals("*********")?demrow["预测行号"]:demrow["审核行号"];
				relrow["sdate"] = demrow["供需日期"];
				relrow["part"] = demrow["物料编号"];
				relrow["qty"] = demrow["令单余量"];
				relrow["demtype"] = demrow["令单形态"];
				relrow["suptype"] = suprow["令单形态"];
				relrow["mpsok"] = "N";
				m_reltemp.Rows.Add(relrow);
				// 子项的处理，只处理下一阶，其它由其它程序处理
				ArrayList bomsrt = GetChildRows(Convert.ToString(suprow["物料编号"]),Convert.ToString(demrow["产品配制"]),Convert.ToDateTime(suprow["审核日期"]));
				for(int i=0;i<bomsrt.Count;i++)
				{
					// A null or zero 结构批量 is taken as 1, so the division below never divides by
					// zero.
					double orders = ((DataRow)bomsrt[i])["结构批量"].GetType()==typeof(System.DBNull)||
						Convert.ToDouble(((DataRow)bomsrt[i])["结构批量"])==0?1:Convert.ToDouble(((DataRow)bomsrt[i])["结构批量"]);
					DataRow demandrow = m_demtable.NewRow();
					demandrow["物料编号"] = ((DataRow)bomsrt[i])["子项编号"];	//+ root row
					demandrow["供需日期"] = suprow["审核日期"];					// 等于父项的日期,必须以"完成"转换后的日期
					demandrow["优先级别"] = 0;									
					demandrow["令单形态"] = "9";					// 9 公式
					demandrow["预测单号"] = suprow["预测单号"];
					demandrow["预测行号"] = suprow["行号"];
					demandrow["审核单号"] = suprow["审核单号"];
					demandrow["审核行号"] = suprow["审核行号"];
					demandrow["低位代码"] = Convert.ToInt32(suprow["低位代码"]) - 1;
					demandrow["审核日期"] = "1900-1-1";
					demandrow["MPS件"] = "N";
					demandrow["截止日期"] = "1900-1-1";
					// Child quantity = order quantity × 使用数量 / 结构批量; for example 50 × 2 / 10 = 10.
					demandrow["令单余量"] = Convert.ToDouble(suprow["令单余量"])*Convert.ToDouble(((DataRow)bomsrt[i])["使用数量"])/orders;		//需求量＝父项供应量
					demandrow["毛需求量"] = 0;
					demandrow["净需求量"] = 0;
					demandrow["重规划日"] = "1900-1-1";
					demandrow["重规划量"] = 0;
					demandrow["备注"] = "MRP";
					demandrow["令单原量"] = demandrow["令单余量"];
					demandrow["分配数量"] = 0;
					demandrow["物料编号2"] = "******";
					demandrow["供需日期2"] = "2099-12-31";
					demandrow["令单形态2"] = demandrow["令单形态"];
					demandrow["wkqty"] = demandrow["令单余量"];
					demandrow["前缀编号"] = demandrow["审核单号"];
					demandrow["前缀行号"] = demandrow["审核行号"];
					demandrow["产品配制"] = demrow["产品配制"];
					m_demtable.Rows.Add(demandrow);
				}
			}
			// 还未有对应的需求
			foreach(DataRow suprow in m_suptemp.Rows)
			{
				// Existing supply is never reserved on this path, so its whole remaining quantity
				// is reported as rescheduling out.
				suprow["重规划量"] = -Convert.ToDouble(suprow["令单余量"]);
				m_suptable.Rows.Add(suprow.ItemArray);
			}
		}
		// 按进入车间计划的部分，PLPO，先进入需求集合，再反算Bom计算物料需求
		// 这个部分与PFC算法完全相反，MRP进入的计划是要再次计划，而制造的部分已经不用再做计划
		private void CalSecond()
		{
			// Unlike CalThird, each demand row is flagged and moved to the results as soon as its
			// order is created.
			CalByOnhand();
			// 不同于PE中的，此处直接每个需求一个供应		
			while(m_demtemp.Rows.Count>0)
			{
				DataRow demrow = m_demtemp.Rows[0];
				// The flag makes the Select below pick exactly this row; deleting it advances
				// Rows[0] and ends the loop when the table is empty.
				demrow["remove"] = true;
				int advance = Convert.ToInt32(m_sysrow["MRP提前期"]);
				int chgadvance = Convert.ToInt32(m_sysrow["变动提前期"]);
				double minc = Convert.ToInt32(m_sysrow["最小订货量"]);
				double maxc = Convert.ToInt32(m_sysrow["最大订货量"]);
				maxc = maxc==0?999999:maxc;
				int chginc = Convert.ToInt32(m_sysrow["变动基数"]);
				chginc = chginc==0?1:chginc;
				double orderb = Convert.ToDouble(m_sysrow["订货基数"]);
				orderb = orderb==0?1:orderb;
				double q1 = Convert.ToDouble(demrow["wkqty"]);
				q1 = q1<minc?minc:q1;
				q1 = (Convert.ToDouble(Math.Ceiling(Convert.ToDouble(q1/orderb))))*orderb;
				q1 = q1>maxc?maxc:q1;
				q1 = m_sysrow["切除尾数"].Equals("Y")?Math.Round(q1):q1;
				double i1 = Convert.ToDouble(advance) + Convert.ToInt32(q1/chginc)*chgadvance;
				DataRow suprow = m_suptable.NewRow();
				suprow["物料编号"] = demrow["物料编号"];
				suprow["供需日期"] = demrow["供需日期"];
				suprow["优先级别"] = 0;
				suprow["令单形态"] = "4";				// 4 PLPO
				suprow["预测单号"] = demrow["预测单号"];
				suprow["行号"] = demrow["预测行号"];
				suprow["审核单号"] = "GEN" + Convert.ToString(m_lastmps%1000000).PadLeft(6,'0');
				m_lastmps ++;
				suprow["审核行号"] = 1;
				suprow["低位代码"] = 99 - Convert.ToInt32(m_sysrow["低位代码"]);
				suprow["审核日期"] = RelDate(Convert.ToDateTime(demrow["供需日期"]).AddDays(-i1));
				suprow["MPS件"] = m_sysrow["MPS件"];
				suprow["截止日期"] = "1900-1-1";
				suprow["令单余量"] = q1;
				suprow["毛需求量"] = 0;
				suprow["净需求量"] = 0;
				suprow["重规划日"] = "1900-1-1";
				suprow["重规划量"] = 0;
				suprow["备注"] = "MRP";
				suprow["令单原量"] = q1;
				suprow["预约数量"] = 0;
				suprow["pegno"] = "";
				suprow["pegseq"] = 0;
				m_suptable.Rows.Add(suprow);
				DataRow relrow = m_reltemp.NewRow();
				relrow["relno"] = suprow["审核单号"];
				relrow["relseq"] = suprow["审核行号"];
				relrow["no"] = demrow["审核单号"].Equals("*********")?demrow["预测单号"]:demrow["审核单号"];
				relrow["seq"] = demrow["审核单号"].Equals("*********")?demrow["预测行号"]:demrow["审核行号"];
				relrow["sdate"] = demrow["供需日期"];
				relrow["part"] = demrow["物料编号"];
				relrow["qty"] = demrow["令单余量"];
				relrow["demtype"] = demrow["令单形态"];
				relrow["suptype"] = suprow["令单形态"];
				relrow["mpsok"] = "N";
				m_reltemp.Rows.Add(relrow);
				// 子项的处理，只处理下一阶，其它由其它程序处理
				ArrayList bomsrt = GetChildRows(Convert.ToString(suprow["物料编号"]),Convert.ToString(demrow["产品配制"]),Convert.ToDateTime(suprow["审核日期"]));
				for(int i=0;i<bomsrt.Count;i++)
				{
					double orders = ((DataRow)bomsrt[i])["结构批量"].GetType()==typeof(System.DBNull)||
						Convert.ToDouble(((DataRow)bomsrt[i])["结构批量"])==0?1:Convert.ToDouble(((DataRow)bomsrt[i])["结构批量"]);
					DataRow demandrow = m_demtable.NewRow();
					demandrow["物料编号"] = ((DataRow)bomsrt[i])["子项编号"];	//+ root row
					demandrow["供需日期"] = suprow["审核日期"];					// 等于父项的日期,必须以"完成"转换后的日期
					demandrow["优先级别"] = 0;									
					demandrow["令单形态"] = "9";					// 9 公式
					demandrow["预测单号"] = suprow["预测单号"];
					demandrow["预测行号"] = suprow["行号"];
					demandrow["审核单号"] = suprow["审核单号"];
					demandrow["审核行号"] = suprow["审核行号"];
					demandrow["低位代码"] = Convert.ToInt32(suprow["低位代码"]) - 1;
					demandrow["审核日期"] = "1900-1-1";
					demandrow["MPS件"] = "N";
					demandrow["截止日期"] = "1900-1-1";
					demandrow["令单余量"] = Convert.ToDouble(suprow["令单余量"])*Convert.ToDouble(((DataRow)bomsrt[i])["使用数量"])/orders;		//需求量＝父项供应量
					demandrow["毛需求量"] = 0;
					demandrow["净需求量"] = 0;
					demandrow["重规划日"] = "1900-1-1";
					demandrow["重规划量"] = 0;
					demandrow["备注"] = "MRP";
					demandrow["令单原量"] = demandrow["令单余量"];
					demandrow["分配数量"] = 0;
					demandrow["物料编号2"] = "******";
					demandrow["供需日期2"] = "2099-12-31";
					demandrow["令单形态2"] = demandrow["令单形态"];
					demandrow["wkqty"] = demandrow["令单余量"];
					demandrow["前缀编号"] = demandrow["审核单号"];
					demandrow["前缀行号"] = demandrow["审核行号"];
					demandrow["产品配制"] = demrow["产品配制"];
					m_demtable.Rows.Add(demandrow);
				}
				// Only the current row is flagged here, because rows settled by stock were already
				// moved by CalByOnhand.
				DataRow[] newrows = m_demtemp.Select("remove=true");
				foreach(DataRow row in newrows)
				{
					m_demtable.Rows.Add(row.ItemArray);
					row.Delete();
				}			
			}
			// 还未有对应的需求
			foreach(DataRow suprow in m_suptemp.Rows)
			{
				suprow["重规划量"] = -Convert.ToDouble(suprow["令单余量"]);
				m_suptable.Rows.Add(suprow.ItemArray);
			}
		}

		/// <summary>
		/// MRP中由现有量扣除
		/// </summary>
		private void CalByOnhand()	// MRP计算出现有量
		{
			// Covers demand from on-hand stock in table order while keeping the safety stock.
			// Example: stock 100, safety 20, demands 50 and 40. The first is covered, leaving 50;
			// the second keeps 40 - 50 + 20 = 10.
			double q1;
			// 对空值的处理
			double onhand = m_sysrow["现有数量"].GetType()==typeof(System.DBNull)?0:Convert.ToDouble(m_sysrow["现有数量"]);
			double safestock = m_sysrow["安全库存"].GetType()==typeof(System.DBNull)?0:Convert.ToDouble(m_sysrow["安全库存"]);
			if(onhand<=0)		// 没有现有量，直接退出
				return;
			foreach(DataRow demrow in m_demtemp.Rows)
			{
				// Stock down to the safety level covers nothing further, so later rows keep their
				// full wkqty.
				if(onhand<=safestock)
				{
					// 已低于安全库存了
					break;
				}
				q1 = Convert.ToDouble(demrow["wkqty"]);
				if(onhand>=(q1+safestock))
				{
					onhand -= q1;
					demrow["wkqty"] = 0;	// 退出详细表
					demrow["remove"] = true;
				}
				else
				{
					q1 -= onhand;
					// The safety stock is added back to the shortfall, so the planned order also
					// restores it.
					q1 += safestock;	// 保证安全库存
					onhand = 0;
					demrow["wkqty"] = q1;
					break;
				}
			}
			// Fully covered rows move to the results; the partly covered row stays to be planned.
			DataRow[] newrows = m_demtemp.Select("remove=true");
			foreach(DataRow row in newrows)
			{
				m_demtable.Rows.Add(row.ItemArray);
				row.Delete();
			}			
		}
		/// <summary>
		/// Snaps a date onto the work calendar. Days are scanned newest first (the caller loads the
		/// calendar in no order); an exact match returns the date, and the first calendar day that
		/// is earlier returns that day. If no row qualifies, the date comes back unchanged.
		/// </summary>
		private DateTime RelDate(DateTime date)
		{
			TimeSpan t;
			DateTime workdate;
			foreach(DataRow row in m_worktemp.Select("", "公历日期 DESC"))
			{
				workdate = Convert.ToDateTime(row["公历日期"]);
				t = date - workdate;
				// Days are compared as rounded whole days. Example: calendar days 3, 4 and 7, date
				// 6: day 7 is later and is skipped, day 4 is returned.
				if(Math.Round(t.TotalDays)==0)
					return date;
				if(Math.Round(t.TotalDays)>0)				// date大，
				{
					return workdate;
				}
			}
			return date;
		}

		// small date,big workdate
		/// <summary>
		/// 根据结构信息得到子项
		/// </summary>
		private ArrayList GetChildRows(string part,string confect,DateTime date)		
		{
			// Single quotes in the part number are doubled so the Select filter stays valid.
			DataRow[] temprow = m_bomtemp.Select(string.Format("父项编号='{0}'",(part==null?"":part).Replace("'","''")));
			ArrayList retrow = new ArrayList(temprow.Length);
			bool flag;
			DateTime stime,etime;
			TimeSpan diff1,diff2;
			foreach(DataRow row in temprow)
			{
				stime = Convert.ToDateTime(row["生效日期"]);
				etime = Convert.ToDateTime(row["失效日期"]);
				flag = BlurCompare(confect,Convert.ToString(row["产品配制"]));
				diff1 = date - stime;
				diff2 = date - etime;
				// The validity window is inclusive on both ends, compared in rounded whole days.
				if(flag&&Math.Round(diff1.TotalDays)>=0&&Math.Round(diff2.TotalDays)<=0)
				{
					retrow.Add(row);
				}
			}
			return retrow;
		}
		/// <summary>
		/// An empty BOM configuration matches any demand, and an empty demand configuration matches
		/// only an empty BOM one. Otherwise every comma item of the demand must appear in the BOM
		/// list: "A,B" matches "A, B, C", and "A,D" does not.
		/// </summary>
		private bool BlurCompare(string strSource,string strContainer)
		{
			if(strContainer.Trim()=="")
				return true;
			if(strSource.Trim()=="")
				return false;
			string[] sourcef,containerf;
			sourcef = strSource.Split(',');
			containerf = strContainer.Split(',');
			ArrayList container = new ArrayList();
			foreach(string s in containerf)
			{
				container.Add(s.Trim());
			}
			foreach(string s in sourcef)
			{
				if(!container.Contains(s.Trim()))
					return false;
			}
			return true;
		}
		/// <summary>
		/// 计划的PE联合运算
		/// </summary>
		private void DoPEUnion(DataRow Row,DataTable Table)
		{
			double qty = 0;
			DataRow[] rows;
			DateTime date = Convert.ToDateTime(Row["供需日期"]);
			DateTime select = date.AddDays(Convert.ToDouble(m_sysrow["供应期间"]));
			// The window starts at the row's own date, so Row itself is summed and flagged.
			// Example: with 供应期间 7, a row dated the 1st collects every row dated from the 1st to
			// the 8th inclusive.
			string filt = string.Format("供需日期>=#{0}# and 供需日期<=#{1}#",date.ToShortDateString(),select.ToShortDateString());
			rows = Table.Select(filt);
			foreach(DataRow row in rows)
			{
				qty += Convert.ToDouble(row["wkqty"]);
				row["wkqty"] = 0;
				row["remove"] = true;
			}
			// After the loop zeroed it, the first row gets the group total and stays flagged.
			Row["wkqty"] = qty;
		}
		/// <summary>
		/// Folds every row sharing the first row's 预测单号 into that row's wkqty and flags them; the
		/// table must hold at least one row.
		/// </summary>
		private void DoUnionOrders(DataTable Table)
		{
			double qty = 0;
			object num = Table.Rows[0]["预测单号"];
			foreach(DataRow row in Table.Rows)
			{
				if(row["预测单号"].Equals(num))
				{
					qty += Convert.ToDouble(row["wkqty"]);
					row["wkqty"] = 0;
					row["remove"] = true;
				}
			}
			Table.Rows[0]["wkqty"] = qty;
		}
		/// <summary>
		/// 按公历计算工作日，然后进行计划处理
		/// </summary>
		private void DoPlanSupply(DataRow Row)
		{
			// Creates one planned order for a demand row, links it, and explodes one BOM level
			// below it.
			int advance = Convert.ToInt32(m_sysrow["MRP提前期"]);
			int chgadvance = Convert.ToInt32(m_sysrow["变动提前期"]);
			int chginc;
			double q1,minc,maxc,orderb;
			minc = Convert.ToInt32(m_sysrow["最小订货量"]);
			maxc = Convert.ToInt32(m_sysrow["最大订货量"]);
			maxc = maxc==0?999999:maxc;
			chginc = Convert.ToInt32(m_sysrow["变动基数"]);
			chginc = chginc==0?1:chginc;
			orderb = Convert.ToDouble(m_sysrow["订货基数"]);
			orderb = orderb==0?1:orderb;
			// 毛需求量和净需求量相等
			if(Row["令单形态"].Equals("7"))	// bom
			{
				Row["净需求量"] = Row["令单余量"];
			}
			q1 = Convert.ToDouble(Row["wkqty"]);
			// A zero quantity skips lot sizing, so the minimum order quantity is not forced onto
			// an empty group member.
			if(q1!=0)
			{
				q1 = q1<minc?minc:q1;
				q1 = (Convert.ToDouble(Math.Ceiling(Convert.ToDouble(q1/orderb))))*orderb;
				q1 = q1>maxc?maxc:q1;
				q1 = m_sysrow["切除尾数"].Equals("Y")?Math.Round(q1):q1;
			}
			double i1 = Convert.ToDouble(advance) + Convert.ToInt32(q1/chginc)*chgadvance;
			DataRow suprow = m_suptable.NewRow();
			suprow["物料编号"] = Row["物料编号"];
			suprow["供需日期"] = Row["供需日期"];
			suprow["优先级别"] = 0;
			suprow["令单形态"] = "4";				// 4 PLPO
			suprow["预测单号"] = Row["预测单号"];
			suprow["行号"] = Row["预测行号"];
			suprow["审核单号"] = "GEN" + Convert.ToString(m_lastmps%1000000).PadLeft(6,'0');
			m_lastmps ++;
			suprow["审核行号"] = 1;
			suprow["低位代码"] = 99 - Convert.ToInt32(m_sysrow["低位代码"]);
			// A zero-quantity order gets the fixed start date 1900-01-01 instead of a calendar
			// date.
			suprow["审核日期"] = q1==0?new DateTime(1900,01,01):RelDate(Convert.ToDateTime(Row["供需日期"]).AddDays(-i1));
			suprow["MPS件"] = m_sysrow["MPS件"];
			suprow["截止日期"] = "1900-1-1";
			suprow["令单余量"] = q1;
			suprow["毛需求量"] = 0;
			suprow["净需求量"] = 0;
			suprow["重规划日"] = "1900-1-1";
			suprow["重规划量"] = 0;
			suprow["备注"] = "MRP";
			suprow["令单原量"] = q1;
			suprow["预约数量"] = 0;
			suprow["pegno"] = "";
			suprow["pegseq"] = 0;
			m_suptable.Rows.Add(suprow);
			DataRow relrow = m_reltemp.NewRow();
			relrow["relno"] = suprow["审核单号"];
			relrow["relseq"] = suprow["审核行号"];
			relrow["no"] = Row["审核单号"].Equals("*********")?Row["预测单号"]:Row["审核单号"];
			relrow["seq"] = Row["审核单号"].Equals("*********")?Row["预测行号"]:Row["审核行号"];
			relrow["sdate"] = Row["供需日期"];
			relrow["part"] = Row["物料编号"];
			relrow["qty"] = Row["令单余量"];
			relrow["demtype"] = Row["令单形态"];
			relrow["suptype"] = suprow["令单形态"];
			relrow["mpsok"] = "N";
			m_reltemp.Rows.Add(relrow);
			// 完工期==开工期时，表明超过了计划范围
			if(q1==0)
				return;
			// 子项的处理，只处理下一阶，其它由其它程序处理
			ArrayList bomsrt = GetChildRows(Convert.ToString(suprow["物料编号"]),Convert.ToString(Row["产品配制"]),Convert.ToDateTime(suprow["审核日期"]));
			for(int i=0;i<bomsrt.Count;i++)
			{
				double orders = ((DataRow)bomsrt[i])["结构批量"].GetType()==typeof(System.DBNull)||
					Convert.ToDouble(((DataRow)bomsrt[i])["结构批量"])==0?1:Convert.ToDouble(((DataRow)bomsrt[i])["结构批量"]);
				DataRow demandrow = m_demtable.NewRow();
				demandrow["物料编号"] = ((DataRow)bomsrt[i])["子项编号"];	//+ root row
				demandrow["供需日期"] = suprow["审核日期"];					// 等于父项的日期,必须以"完成"转换后的日期
				demandrow["优先级别"] = 0;									
				demandrow["令单形态"] = "9";					// 9 公式
				demandrow["预测单号"] = suprow["预测单号"];
				demandrow["预测行号"] = suprow["行号"];
				demandrow["审核单号"] = suprow["审核单号"];
				demandrow["审核行号"] = suprow["审核行号"];
				demandrow["低位代码"] = Convert.ToInt32(suprow["低位代码"]) - 1;
				demandrow["审核日期"] = "1900-1-1";
				demandrow["MPS件"] = "N";
				demandrow["截止日期"] = "1900-1-1";
				demandrow["令单余量"] = Convert.ToDouble(suprow["令单余量"])*Convert.ToDouble(((DataRow)bomsrt[i])["使用数量"])/orders;		//需求量＝父项供应量
				demandrow["毛需求量"] = 0;
				demandrow["净需求量"] = 0;
				demandrow["重规划日"] = "1900-1-1";
				demandrow["重规划量"] = 0;
				demandrow["备注"] = "MRP";
				demandrow["令单原量"] = demandrow["令单余量"];
				demandrow["分配数量"] = 0;
				demandrow["物料编号2"] = "******";
				demandrow["供需日期2"] = "2099-12-31";
				demandrow["令单形态2"] = demandrow["令单形态"];
				demandrow["wkqty"] = demandrow["令单余量"];
				demandrow["前缀编号"] = demandrow["审核单号"];
				demandrow["前缀行号"] = demandrow["审核行号"];
				demandrow["产品配制"] = Row["产品配制"];
				m_demtable.Rows.Add(demandrow);
			}
		}
	}
}
