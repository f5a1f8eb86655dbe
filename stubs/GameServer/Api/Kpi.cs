// Stand-in for the KPI report server: keeps the hashes of the register/login/payment records it receives
// (by device id) and answers with the hashes it stored, so that the client drops those records.
using System.Collections.Generic;
using System.Linq;
using Game.Common.Model;

namespace GameServer.Api
{
    /// <summary>
    /// Collects the non-empty hashes of one report, stores only new ones under the device id (an
    /// empty string when it is null), and answers with every collected hash, stored before or not.
    /// </summary>
    public static class Kpi
    {
        public const string KPI_PATH = "api/kpi";

        [Api(KPI_PATH)]
        public static object Receive(Request request)
        {
            KPIModels report = Json.Read<KPIModels>(request.Body.ToString());
            List<string> hashes = new List<string>();
            if (report.register != null)
            {
                hashes.Add(report.register.hash);
            }
            if (report.login != null)
            {
                hashes.AddRange((report.login.daily_login ?? new List<KPIDailyLogin>()).Select(r => r.hash));
                hashes.AddRange((report.login.monthly_login ?? new List<KPIMonthlyLogin>()).Select(r => r.hash));
                hashes.AddRange((report.login.continuity ?? new List<KPIContinuity>()).Select(r => r.hash));
            }
            if (report.payment != null)
            {
                hashes.AddRange((report.payment.payment_record ?? new List<KPIPaymentRecord>()).Select(r => r.hash));
                hashes.AddRange((report.payment.daily_payment ?? new List<KPIDailyPayment>()).Select(r => r.hash));
                hashes.AddRange((report.payment.monthly_payment ?? new List<KPIMonthlyPayment>()).Select(r => r.hash));
            }
            hashes = hashes.Where(h => !string.IsNullOrEmpty(h)).ToList();

            string deviceId = report.device_id ?? string.Empty;
            List<string> stored;
            if (!request.State.kpi.TryGetValue(deviceId, out stored))
            {
                stored = new List<string>();
                request.State.kpi[deviceId] = stored;
            }
            stored.AddRange(hashes.Except(stored).ToList());

            KPIResponse answer = new KPIResponse();
            answer.hash = hashes;
            return answer;
        }
    }
}
