using Npgsql;
using System.Collections.Generic;

namespace MileZa
{
    partial class RiZhi
    {
        /// <summary>
        /// 读取操作日志，最新的在前；出错时返回已读到的部分
        /// </summary>
        public static List<RiZhi> readrizhi()
        {
            List<RiZhi> riZhis = new List<RiZhi>();
            int xuhao = 1;
            try
            {
                using (var conn = new NpgsqlConnection(MainClass.connString))
                {
                    conn.Open();
                    string selectstr = "SELECT * FROM " + MainClass.softRiZhi + " ORDER BY id DESC;";
                    using (NpgsqlCommand cmd = new NpgsqlCommand(selectstr, conn))
                    {
                        using (NpgsqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                RiZhi rizhi = new RiZhi();
                                rizhi.ID = dr["id"].ToString();
                                rizhi.XuHao = xuhao.ToString();
                                rizhi.CaoZuoRen = dr["caozuoren"].ToString();
                                rizhi.CaoZuoRiQi = dr["caozuoriqi"].ToString();
                                rizhi.IP = dr["ip"].ToString();
                                rizhi.MAC = dr["mac"].ToString();
                                rizhi.CaoZuoZhiLing = dr["caozuozhiling"].ToString();
                                riZhis.Add(rizhi);
                                xuhao++;
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return riZhis;
        }
    }
}
