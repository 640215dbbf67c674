/*
 * Plans one part. Init loads its planning parameters from a part master row. StartCalculate then
 * nets its requirement rows against on-hand stock and turns what remains into planned supply rows
 * in the shared DataSet. The steps run in a fixed order over shared state: pointreq marks where
 * on-hand netting stopped, requirehash and requirearray hold the remaining requirements merged by
 * forecast number, and _lastmps numbers every generated row. Each planned supply is linked to its
 * requirement in 计划管理_供需子表 and exploded through the product structure into child requirement rows
 * in 计划管理_预测需求.
 */
using System;

using System.Data;

using System.Collections;


namespace brametra.CommonUtility.BelvodexClass

{
	/// <summary>

	/// Summary description for MrpLPBom.

	/// </summary>

	public class MrpLPBom

	{

		/// <summary>
		/// Counter behind the generated GEN numbers. SupplyRow and ConfigureRow use its current
		/// value and then increment it, and LastMps lets a caller seed it and read it back.
		/// </summary>
		private int _lastmps=0;

		public int LastMps

		{

			get {return _lastmps;}

			set {_lastmps=value;}

		}

		private string _part;

		private int _llc;

		private double _batchqty;

		private double _onhand;

		private double _safqty;

		private string _police;

		private string _merge;

		private string _mpsok;

		private string _rounded;

		private double _minqty;

		private double _mutqty;

		private int _varbase;

		private int _duration;

		private int _lead;

		private string _type;

		private double _maxperiod;

		private double _maxqty;

		private double _pofact;

		private string _bypass;

		private DataSet _container;

		/// <summary>
		/// Both arrays must be assigned through the properties before use: requirerows before Init,
		/// which loops over it, and supplyrows before StartCalculate.
		/// </summary>
		private DataRow[] requirerows,supplyrows;

		public DataSet Container

		{

			get {return _container;}

			set {_container=value;}

		}

		public DataRow[] RequireRows

		{

			get {return requirerows;}

			set {requirerows=value;}

		}

		public DataRow[] SupplyRows

		{

			get {return supplyrows;}

			set {supplyrows=value;}

		}



		/// <summary>
		/// Maps a trimmed 预测单号 to the first remaining requirement row that carries it; requirearray
		/// keeps those numbers in first-seen order.
		/// </summary>
		Hashtable requirehash=new Hashtable();

		ArrayList requirearray=new ArrayList();



		/// <summary>
		/// Index of the first requirement that on-hand stock did not fully cover.
		/// </summary>
		int pointreq=0;

		/// <summary>

		/// 初始化物料对象参数

		/// </summary>

		/// <param name="Row">物料主文件记录</param>

		public void Init(DataRow Row)

		{

			_part = Convert.ToString(Row["物料编号"]);

            _llc = Convert.ToInt32(Row["低位代码"]);
            // A null batch size falls back to 1, because ConfigureRow and ChildRows divide by it.
            _batchqty = Row["结构批量"].GetType() == typeof(System.DBNull) || Row["结构批量"].Equals(0) ? 1 : Convert.ToDouble(Row["结构批量"]);

			_onhand = Row["现有量"].GetType()==typeof(System.DBNull)?0:Convert.ToDouble(Row["现有量"]);

            _safqty = Row["安全库存"].GetType() == typeof(System.DBNull) ? 0 : Convert.ToDouble(Row["安全库存"]);

			_police = Convert.ToString(Row["供需政策"]);

			_merge = Convert.ToString(Row["是否合并"]);

			_mpsok = Convert.ToString(Row["MPS件"]);

			_rounded = Convert.ToString(Row["切除尾数"]);

            _minqty = Row["最小订货量"].GetType() == typeof(System.DBNull) ? 1 : Convert.ToDouble(Row["最小订货量"]);
            // A null or zero multiple becomes 1, so the round-up division in SupplyRow never
            // divides by zero.
            _mutqty = Row["供应倍数"].GetType() == typeof(System.DBNull) || Convert.ToDouble(Row["供应倍数"]) == 0 ? 1 : Convert.ToDouble(Row["供应倍数"]);
            _varbase = Row["变动基数"].GetType() == typeof(System.DBNull) || Row["变动基数"].Equals(0) ? 1 : Convert.ToInt32(Row["变动基数"]);
            _duration = Row["变动提前期"].GetType() == typeof(System.DBNull) ? 0 : Convert.ToInt32(Row["变动提前期"]);
            _lead = Row["固定提前期"].GetType() == typeof(System.DBNull) ? 0 : Convert.ToInt32(Row["固定提前期"]);

			_type = Convert.ToString(Row["类型"]);

			_maxperiod = Row["供应期间"].GetType() == typeof(System.DBNull) ? 0 : Convert.ToDouble(Row["供应期间"]);
            _maxqty = Row["最大订货量"].GetType() == typeof(System.DBNull) ? 999999 : Convert.ToDouble(Row["最大订货量"]);
            _pofact = Convert.ToDouble(Row["采购库存比"]);

			_bypass = Convert.ToString(Row["传递"]);

			// Stamps this part's MPS flag and low-level code onto every requirement row, so this
			// throws if RequireRows was not set first.
			foreach (DataRow Rqrrow in requirerows)

			{

				Rqrrow["MPS件"]=_mpsok;

				Rqrrow["低位代码"]=_llc;

			}

		}

		/// <summary>
		/// Loads the same fields as Init but with no null fallbacks, so a DBNull in any numeric
		/// column makes its conversion throw.
		/// </summary>
		private void Initold(DataRow Row)

		{

			_part = Convert.ToString(Row["物料编号"]);

			_llc = Convert.ToInt32(Row["低位代码"]);

			_batchqty = Convert.ToDouble(Row["结构批量"]);

			_onhand = Convert.ToDouble(Row["现有量"]);

			_safqty = Convert.ToDouble(Row["安全库存"]);

			_police = Convert.ToString(Row["供需政策"]);

			_merge = Convert.ToString(Row["是否合并"]);

			_mpsok = Convert.ToString(Row["MPS件"]);

			_rounded = Convert.ToString(Row["切除尾数"]);

			_minqty = Convert.ToDouble(Row["最小订货量"]);

			_mutqty = Convert.ToDouble(Row["供应倍数"]);

			_varbase = Convert.ToInt32(Row["变动基数"]);

			_duration = Convert.ToInt32(Row["变动提前期"]);

			_lead = Convert.ToInt32(Row["固定提前期"]);

			_type = Convert.ToString(Row["类型"]);

			_maxperiod = Convert.ToDouble(Row["供应期间"]);

			_maxqty = Convert.ToDouble(Row["最大订货量"]);

			_pofact = Convert.ToDouble(Row["采购库存比"]);

			_bypass = Convert.ToString(Row["传递"]);



			foreach (DataRow Rqrrow in requirerows)

			{

				Rqrrow["MPS件"]=_mpsok;

				Rqrrow["低位代码"]=_llc;

			}

		}
		/// <summary>
		/// Order matters: UnionOrder starts at the pointreq left by CalByOnhand, and CalByPlan only
		/// sees what UnionOrder put into requirearray.
		/// </summary>
		public void StartCalculate()
		{

			//传递结余

			CalRelSuplly();

			CalByOnhand();

			UnionOrder();

			CalByPlan();

		}

		/// <summary>
		/// Consumes on-hand above safety stock in array order. Example: on-hand 100, safety 20, 结存量
		/// 30, 40 and 50. The first two rows are zeroed, leaving on-hand 30. For the third row,
		/// 30-20-50&lt;0, so its 结存量 becomes 40, on-hand becomes 0 and pointreq becomes 2.
		/// </summary>
		private void CalByOnhand()

		{

			double mm;
			int k;
			for(k=0;k<requirerows.Length;k++)
			{

				mm=Convert.ToDouble(requirerows[k]["结存量"]);

				if (_onhand-_safqty-mm>=0)

				{

					_onhand -= mm;

					requirerows[k]["结存量"]=0;

				}

				else

				{

					requirerows[k]["结存量"]=mm-_onhand+_safqty;

					_onhand = 0;

					pointreq=k;

					return;

				}

			}

			// Reached only when every row was covered, so pointreq equals the row count and
			// UnionOrder does nothing.
			pointreq=k;

		}
		/// <summary>
		/// Rows sharing a forecast number are summed into the first such row, yet every row is
		/// still exploded by ConfigureRow using its own 结存量.
		/// </summary>
		private void UnionOrder()

		{

			for(int i=pointreq;i<requirerows.Length;i++)

			{
				string prenum=requirerows[i]["预测单号"].ToString().Trim();
				if (requirehash.ContainsKey(prenum))

				{

					DataRow finded = (DataRow)requirehash[prenum];

					finded["结存量"] = Convert.ToDouble(finded["结存量"]) + Convert.ToDouble(requirerows[i]["结存量"]);

					ConfigureRow(requirerows[i]);

				}

				else

				{

					requirearray.Add(prenum);

					requirehash.Add(prenum,requirerows[i]);

					ConfigureRow(requirerows[i]);

				}

			}

		}

		/// <summary>
		/// Sets each existing supply row's 重规划量 to minus its 令单余量, marking it for full
		/// cancellation.
		/// </summary>
		private void CalRelSuplly()
		{
			foreach (DataRow ord in supplyrows)
			{
				ord["重规划量"]=-Convert.ToDouble(ord["令单余量"]);
			}

		}

		private void CalByPlan()

		{

			for (int i=0;i<requirearray.Count;i++)

			{

				if (requirehash.ContainsKey(requirearray[i]))

				{

					SupplyRow((DataRow)requirehash[requirearray[i]]);

				}

			}

		}

		/// <summary>
		/// The quantity is raised to the minimum, rounded up to a multiple, capped at the maximum
		/// and then rounded when 切除尾数 is "Y". Example: 结存量 7, minimum 10 and multiple 4 give 10,
		/// then ceiling(2.5)=3, then 3×4=12. The cap is applied after the multiple, so a capped
		/// quantity need not be a multiple.
		/// </summary>
		private void SupplyRow(DataRow Row)

		{

			double mm,ld;

			mm=Convert.ToDouble(Row["结存量"]);

			mm=mm<_minqty?_minqty:mm;

			mm=Convert.ToDouble(Math.Ceiling(Convert.ToDouble(mm/_mutqty)))*_mutqty;

			mm=mm>_maxqty?_maxqty:mm;

			mm=_rounded.Equals("Y")?Math.Round(mm,0):mm;

			// Convert.ToInt32 rounds to nearest rather than truncating. Example: lead 3, base 5,
			// duration 1 and 12 units give 12/5=2.4, which rounds to 2, so ld is 5 days.
			ld=Convert.ToDouble(_lead+Convert.ToInt32(mm/_varbase)*_duration);

			DataRow newRow=_container.Tables["计划管理_预测供应"].NewRow();

			newRow["物料编号"]=Row["物料编号"];

			newRow["供需日期"]=Row["供需日期"];

			newRow["优先级别"]=0;

            newRow["令单形态"] = "4";

			newRow["预测单号"]=Row["预测单号"];

			newRow["行号"]=Row["预测行号"];

			// Only the last six digits are kept, so 1234567 gives GEN234567.
			newRow["审核单号"]="GEN"+Convert.ToString(_lastmps%1000000).PadLeft(6,'0');

			_lastmps++;

			newRow["审核行号"]=1;

			newRow["产品配制"]=Row["产品配制"];

			newRow["低位代码"]=99-_llc;

			// The start date is the need date minus the lead time, moved back to a factory
			// calendar day.
			newRow["审核日期"]=DateWork(((DateTime)Row["供需日期"]).AddDays(-ld));

			newRow["MPS件"]=_mpsok;

			newRow["截止日期"]="1900-1-1";

			newRow["令单余量"]=mm;

			newRow["毛需求量"]=0;

			newRow["净需求量"]=0;

			newRow["重规划日"]="1900-1-1";

			newRow["重规划量"]=0;

			newRow["备注"]="MRP";

			newRow["令单原量"]=mm;

			newRow["预约数量"]=0;

			_container.Tables["计划管理_预测供应"].Rows.Add(newRow);

			// Both calls need newRow fully filled: ChildRows reads its 令单余量 and 审核日期.
			RecordPlanRelation(Row,newRow);

			ChildRows(newRow);

		}

		private void ConfigureRow(DataRow Row)

		{

			// Rows without a configuration produce no configured demand.
			if (Row["产品配制"].ToString().Trim()=="")

				return;

			double mm=Convert.ToDouble(Row["结存量"]);

			double nn;

			DateTime dd=(DateTime)Row["供需日期"];

			string wherestr=string.Format("父项编号='{0}' AND 产品配制 is not null",Convert.ToString(Row["物料编号"]).Replace("'","''"));

			DataRow[] bomrows=_container.Tables["产品结构_结构计算"].Select(wherestr);

			foreach (DataRow bomrow in bomrows)

			{

				// A BOM line applies when each option of the demand's configuration appears in
				// the line's configuration (as in the other planning classes and Mps), and the
				// demand date falls inside the line's validity range, with both ends inclusive.
				if (BlurCompare(Convert.ToString(Row["产品配制"]),Convert.ToString(bomrow["产品配制"])) && dd.CompareTo(bomrow["生效日期"])>=0 && dd.CompareTo(bomrow["失效日期"])<=0)

				{

					// Example: usage 2, 结存量 30 and batch 10 give 6.
					nn=Convert.ToDouble(bomrow["使用数量"])*mm/_batchqty;

					DataRow newRow=_container.Tables["计划管理_预测需求"].NewRow();

					newRow["物料编号"]=bomrow["子项编号"];

					newRow["供需日期"]=Row["供需日期"];

					newRow["优先级别"]=0;

					newRow["令单形态"]="9";

					newRow["预测单号"]=Row["预测单号"];

					newRow["预测行号"]=Row["预测行号"];

					newRow["审核单号"]="GEN"+Convert.ToString(_lastmps%1000000).PadLeft(6,'0');

					_lastmps++;

					newRow["审核行号"]=1;

					newRow["低位代码"]=_llc;

					newRow["审核日期"]="1900-1-1";

					newRow["MPS件"]=_mpsok;

					newRow["截止日期"]="1900-1-1";

					newRow["令单余量"]=nn;

					newRow["毛需求量"]=0;

					newRow["净需求量"]=0;

					newRow["重规划日"]="1900-1-1";

					newRow["重规划量"]=0;

					newRow["备注"]="MRP";

					newRow["令单原量"]=nn;

					newRow["分配数量"]=0;

					newRow["物料编号2"]="******";

					newRow["供需日期2"]="2099-12-31";

					newRow["令单形态2"]="9";

					newRow["结存量"]=nn;

					newRow["产品配制"]=Row["产品配制"];

					_container.Tables["计划管理_预测需求"].Rows.Add(newRow);

				}

			}

		}

		/// <summary>
		/// Every trimmed comma-separated option of strSource must appear in strContainer. An empty
		/// container matches anything; otherwise an empty source matches nothing. "A,B" against
		/// "B,C,A" is true, and "A,D" is false.
		/// </summary>
		private bool BlurCompare(string strSource,string strContainer)

		{

			if (strContainer.Trim()=="")

				return true;

			if (strSource.Trim()=="")

				return false;
		string[] s1;
		string[] s2;
		ArrayList myal=new ArrayList();
			s1=strSource.Split(new char[]{','});
			s2=strContainer.Split(new char[]{','});

			foreach (string str in s2)

				myal.Add(str.Trim());



			foreach (string str in s1)

				if (!myal.Contains(str.Trim()))

					return false;



			return true;

		}

		/// <summary>
		/// After dropping trailing commas, both lists need the same count and every container token
		/// must occur in Object, so "A,B," matches "B,A".
		/// </summary>
		private bool Compare(string Object,string Container)

		{

			string[] a,b;

			string ccc=Container;

			int i,j;

			a=ccc.TrimEnd(new char[]{','}).Split(new char[]{','});

			ccc=Object;

			b=ccc.TrimEnd(new char[]{','}).Split(new char[]{','});



			if (a.Length!=b.Length)

				return false;

			ArrayList X=new ArrayList();

			for(j=0;j<b.Length;j++)

				X.Add(b[j].Trim());



			for (i=0;i<a.Length;i++)

				if (!X.Contains(a[i].Trim()))

					return false;

			return true;

		}



		/// <summary>
		/// Dates on or before today are returned unchanged. Later dates step back one day at a time
		/// until 基础信息_工厂日历 has a row for that date or today is reached.
		/// </summary>
		private DateTime DateWork(DateTime NeedDate)
		{

			if (NeedDate.Date.CompareTo(DateTime.Today)<=0)
			{

				return NeedDate;

			}

			else
			{

				string filter_DW="公历日期 = #" + NeedDate.ToShortDateString() + "#";

				DataRow[] dr=_container.Tables["基础信息_工厂日历"].Select(filter_DW);

				if (dr.Length!=0)

				{

					return NeedDate;

				}

				else
				{
					NeedDate=NeedDate.AddDays(-1);
					NeedDate=DateWork(NeedDate);
					return NeedDate;
				}

			}

		}



		/// <summary>
		/// For generated demand (令单形态 "9"), the link uses the demand's 审核单号 and line; otherwise it
		/// uses the forecast number and line. The quantity is the requirement's 结存量, which after
		/// UnionOrder is the merged total.
		/// </summary>
		private void RecordPlanRelation(DataRow RqrRow,DataRow SupRow)

		{

			DataRow Row=_container.Tables["计划管理_供需子表"].NewRow();

			Row["审核单号"]=SupRow["审核单号"];

			Row["审核行号"]=SupRow["审核行号"];

			Row["预测单号"]=RqrRow["令单形态"].Equals("9")?RqrRow["审核单号"]:RqrRow["预测单号"];

			Row["行号"]=RqrRow["令单形态"].Equals("9")?RqrRow["审核行号"]:RqrRow["预测行号"];

			Row["物料编号"]=_part;

			Row["完工日期"]=RqrRow["供需日期"];

			Row["数量"]=RqrRow["结存量"];

			Row["需求类型"]=RqrRow["令单形态"];

			Row["供应类型"]=SupRow["令单形态"];

			Row["MPS件"]=_mpsok;

			_container.Tables["计划管理_供需子表"].Rows.Add(Row);
		}

		/// <summary>
		/// Explodes the supply through unconfigured structure lines valid on its need date. Each
		/// child is due on the supply's 审核日期 and needs 令单余量×usage/batch, e.g. 12×2/1=24. Children
		/// reuse the supply's 审核单号 and line.
		/// </summary>
		private void ChildRows(DataRow newRow)
		{
			double mm=Convert.ToDouble(newRow["令单余量"]);

			string wherestr=string.Format("父项编号='{0}' and 产品配制 is null",Convert.ToString(newRow["物料编号"]).Replace("'","''"));

			DataRow[] bomrows=_container.Tables["产品结构_结构计算"].Select(wherestr);

			foreach (DataRow bomrow in bomrows)
			{

				DateTime bomvald=Convert.ToDateTime(bomrow["生效日期"]);

				DateTime bominvd=Convert.ToDateTime(bomrow["失效日期"]);

				DateTime demandd=(DateTime)newRow["供需日期"];

				double subqty=Convert.ToDouble(bomrow["使用数量"]);



				if (demandd.CompareTo(bomvald)>=0 && demandd.CompareTo(bominvd)<=0)

				{

					DataRow newRqr=_container.Tables["计划管理_预测需求"].NewRow();

					newRqr["物料编号"]=bomrow["子项编号"];

					newRqr["供需日期"]=newRow["审核日期"];

					newRqr["优先级别"]=0;

					newRqr["令单形态"]="9";

					newRqr["预测单号"]=newRow["预测单号"];

					newRqr["预测行号"]=newRow["行号"];

					newRqr["产品配制"]=newRow["产品配制"];

					newRqr["审核单号"]=newRow["审核单号"];

					newRqr["审核行号"]=newRow["审核行号"];

					newRqr["低位代码"]=System.DBNull.Value;

					newRqr["审核日期"]="1900-1-1";

					newRqr["MPS件"]=null;

					newRqr["截止日期"]="1900-1-1";

					newRqr["令单余量"]=mm*subqty/_batchqty;

					newRqr["毛需求量"]=0;

					newRqr["净需求量"]=0;

					newRqr["重规划日"]="1900-1-1";

					newRqr["重规划量"]=0;

					newRqr["备注"]="MRP";

					newRqr["令单原量"]=mm*subqty/_batchqty;

					newRqr["分配数量"]=0;

					newRqr["物料编号2"]="******";

					newRqr["供需日期2"]="2099-12-31";

					newRqr["令单形态2"]="9";

					newRqr["结存量"]=mm*subqty/_batchqty;

					_container.Tables["计划管理_预测需求"].Rows.Add(newRqr);

				}

			}

		}

	}
}
