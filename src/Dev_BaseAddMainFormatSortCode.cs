/*
 * Builds a single-row Name/Value table that holds a main-format category code under the name
 * MainFormatSortCode. Unlike the ArSortCode helper, the table itself is named QueryCondition, so a
 * data set that already has a table of that name cannot also take this one.
 */
namespace ZENLEREX.Client.Dev
{ 
    /// <summary>
    /// 附加主表格式类别编码类
    /// </summary>
    public class Dev_BaseAddMainFormatSortCode
    {
        public Dev_BaseAddMainFormatSortCode()
        {
        }

        public System.Data.DataTable AddMainFormatSortCode(string sMainFormatSortCode)
        {
            System.Data.DataTable CommandDataTable = new System.Data.DataTable("QueryCondition");
            CommandDataTable.Columns.Add("Name");
            CommandDataTable.Columns.Add("Value");
            System.Data.DataRow NewRow = CommandDataTable.NewRow();
            NewRow["Name"] = "MainFormatSortCode";
            NewRow["Value"] = sMainFormatSortCode;
            CommandDataTable.Rows.Add(NewRow);
            return CommandDataTable;
        }
    }
}
