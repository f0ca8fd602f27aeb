// Stand-in for the application server that the forms reach through
// StaticVariable.sZENLEREXWebService.Execute(...). The real server is not available here:
// this one keeps its data in a DataSet XML file (ZENLEREXData.xml), runs each request
// against it by the generic rules of table Sys_Object, and saves the file back after every write.
using System;
using System.Collections.Generic;
using System.Data;

namespace ZENLEREX.WebService
{
	/// <summary>
	/// 调用方以 ref 与 out 两种形式调用 Execute，C# 不允许二者同在一个类中
	/// </summary>
	public abstract class ZENLEREXWebServiceBase
	{
		public bool Execute(DataSet InDataSet, ref DataSet OutDataSet)
		{
			return ExecuteOut(InDataSet, out OutDataSet);
		}

		protected abstract bool ExecuteOut(DataSet InDataSet, out DataSet OutDataSet);
	}

	/// <summary>
	/// 应用服务器替身：按 Sys_Object 的配置执行查询、新增、修改、删除
	/// </summary>
	public class ZENLEREXWebService : ZENLEREXWebServiceBase
	{
		private readonly string sDataFile;
		private readonly DataSet Data = new DataSet();

		public ZENLEREXWebService(string dataFile)
		{
			sDataFile = dataFile;
			Data.ReadXml(dataFile);
		}

		/// <summary>
		/// 执行请求：成功返回 true 及结果表；失败返回 false，OutDataSet 只含 Exception 表
		/// </summary>
		public bool Execute(DataSet InDataSet, out DataSet OutDataSet)
		{
			return ExecuteOut(InDataSet, out OutDataSet);
		}

		protected override bool ExecuteOut(DataSet InDataSet, out DataSet OutDataSet)
		{
			OutDataSet = new DataSet();
			try
			{
				string sObjectCode = NameValue(InDataSet.Tables["Command"], "ObjectCode");
				List<DataRow> Objects = new List<DataRow>();
				foreach (DataRow dr in Data.Tables["Sys_Object"].Rows)
					if (dr["ObjectCode"].ToString() == sObjectCode)
						Objects.Add(dr);
				if (Objects.Count == 0)
					throw new Exception("未知的对象编码：" + sObjectCode);
				foreach (DataRow Object in Objects)
					Run(Object, InDataSet, OutDataSet);
				return true;
			}
			catch (Exception er)
			{
				OutDataSet = new DataSet();
				DataTable Exception = OutDataSet.Tables.Add("Exception");
				Exception.Columns.Add("Message");
				Exception.Rows.Add(er.Message);
				return false;
			}
		}

		private void Run(DataRow Object, DataSet InDataSet, DataSet OutDataSet)
		{
			string sTableName = Object["TableName"].ToString();
			if (sTableName == "")
				sTableName = NameValue(InDataSet.Tables["QueryCondition"], "TableName");
			DataTable Target = Data.Tables[sTableName];
			if (Target == null)
				throw new Exception("数据表不存在：" + sTableName);
			string sDataTableName = Object["DataTableName"].ToString();
			switch (Object["Operation"].ToString())
			{
				case "Query":
					DataTable Result = Target.Clone();
					Result.TableName = sDataTableName;
					foreach (DataRow dr in Matches(Target, InDataSet))
						Result.ImportRow(dr);
					OutDataSet.Tables.Add(Result);
					break;
				case "Delete":
					List<DataRow> Rows = Matches(Target, InDataSet);
					if (Rows.Count == 0)
						throw new Exception("当前记录已被删除！");
					foreach (DataRow dr in Rows)
						Target.Rows.Remove(dr);
					Save();
					break;
				case "Insert":
				case "Update":
					Write(Object, Target, InDataSet, OutDataSet);
					break;
			}
		}

		private void Write(DataRow Object, DataTable Target, DataSet InDataSet, DataSet OutDataSet)
		{
			string sKeyName = Object["KeyName"].ToString();
			bool bInsert = Object["Operation"].ToString() == "Insert";
			DataTable Source = InDataSet.Tables[Object["DataTableName"].ToString()];
			if (Source == null || Source.Rows.Count == 0)
				throw new Exception("没有要保存的数据！");
			DataRow SourceRow = Source.Rows[0];
			string sKey = Source.Columns.Contains(sKeyName) ? SourceRow[sKeyName].ToString().Trim() : "";
			DataRow Row = FindRow(Target, sKeyName, sKey);
			if (bInsert)
			{
				if (sKey == "")
					sKey = NextKey(Target, sKeyName);
				else if (Row != null)
					throw new Exception("编码已存在：" + sKey);
				Row = Target.NewRow();
			}
			else if (Row == null)
				throw new Exception("当前记录已被删除！");
			foreach (DataColumn dc in Source.Columns)
				if (Target.Columns.Contains(dc.ColumnName))
					Row[dc.ColumnName] = SourceRow[dc];
			foreach (DataTable dt in InDataSet.Tables)
				if (dt != Source && dt.Columns.Contains("Name") && dt.Columns.Contains("Value"))
					foreach (DataRow dr in dt.Rows)
						if (Target.Columns.Contains(dr["Name"].ToString()))
							Row[dr["Name"].ToString()] = dr["Value"];
			Row[sKeyName] = sKey;
			if (bInsert)
				Target.Rows.Add(Row);
			Save();
			DataTable CurrentID = OutDataSet.Tables.Add("CurrentID");
			CurrentID.Columns.Add("Name");
			CurrentID.Columns.Add("Value");
			CurrentID.Rows.Add(sKeyName, sKey);
		}

		/// <summary>
		/// 请求中各名值表的条件（字段为目标表的列且值非空）同时满足的行
		/// </summary>
		private static List<DataRow> Matches(DataTable Target, DataSet InDataSet)
		{
			List<DataRow> Conditions = new List<DataRow>();
			foreach (DataTable dt in InDataSet.Tables)
				if (dt.Columns.Contains("Name") && dt.Columns.Contains("Value"))
					foreach (DataRow dr in dt.Rows)
						if (Target.Columns.Contains(Field(dr)) && dr["Value"].ToString().Trim() != "")
							Conditions.Add(dr);
			List<DataRow> Rows = new List<DataRow>();
			foreach (DataRow Row in Target.Rows)
			{
				bool bMatch = true;
				foreach (DataRow Condition in Conditions)
				{
					string sValue = Row[Field(Condition)].ToString().Trim();
					string sWanted = Condition["Value"].ToString().Trim();
					bool bContains = Condition.Table.Columns.Contains("QueryConnectionType") && Condition["QueryConnectionType"].ToString().Trim() == "1";
					if (bContains ? sValue.IndexOf(sWanted, StringComparison.Ordinal) < 0 : sValue != sWanted)
						bMatch = false;
				}
				if (bMatch)
					Rows.Add(Row);
			}
			return Rows;
		}

		private static string Field(DataRow Condition)
		{
			if (Condition.Table.Columns.Contains("FieldName") && Condition["FieldName"].ToString().Trim() != "")
				return Condition["FieldName"].ToString().Trim();
			return Condition["Name"].ToString().Trim();
		}

		private static DataRow FindRow(DataTable Target, string sKeyName, string sKey)
		{
			foreach (DataRow dr in Target.Rows)
				if (sKey != "" && dr[sKeyName].ToString().Trim() == sKey)
					return dr;
			return null;
		}

		private static string NextKey(DataTable Target, string sKeyName)
		{
			long Max = 0, Value;
			foreach (DataRow dr in Target.Rows)
				if (long.TryParse(dr[sKeyName].ToString(), out Value) && Value > Max)
					Max = Value;
			return (Max + 1).ToString();
		}

		private static string NameValue(DataTable dt, string sName)
		{
			if (dt != null)
				foreach (DataRow dr in dt.Rows)
					if (dr["Name"].ToString() == sName)
						return dr["Value"].ToString();
			return "";
		}

		private void Save()
		{
			Data.AcceptChanges();
			Data.WriteXml(sDataFile, XmlWriteMode.WriteSchema);
		}
	}
}
