using System.Data;

namespace Utility
{
    /// <summary>
    /// What every DAL call hands back: the procedure's @status output, an optional message and
    /// the rows the procedure selected.
    /// </summary>
    public class ProcStatus
    {
        public int status;
        public string statusmsg = string.Empty;
        public DataSet dsReturnEntity = new DataSet();
    }
}
