/*
 * Wraps one related-archive category code in a single-row Name/Value table named ArSortCode, which
 * the list and edit forms add to the data sets they send to the web service.
 */
namespace ZENLEREX.Client.Dev
{ 
    /// <summary>
    /// 附加相关档案类别编码类
    /// </summary>
    public class Dev_BaseAddArSortCode
    {
        public Dev_BaseAddArSortCode()
        {
        }

        public System.Data.DataTable AddArSortCode(string sArSortCode)
        {
            // The table is named after its one entry, ArSortCode, so a data set can hold it
            // alongside a QueryCondition table.
            System.Data.DataTable CommandDataTable = new System.Data.DataTable("ArSortCode");
            CommandDataTable.Columns.Add("Name");
            CommandDataTable.Columns.Add("Value");
            System.Data.DataRow NewRow = CommandDataTable.NewRow();
            NewRow["Name"] = "ArSortCode";
            NewRow["Value"] = sArSortCode;
            CommandDataTable.Rows.Add(NewRow);
            return CommandDataTable;
        }
    }
}
