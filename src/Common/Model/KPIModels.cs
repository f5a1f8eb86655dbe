/*
 * Plain data shapes for KPI reporting. KPIModels holds a platform number, a device id, one
 * register record, and login and payment groups that hold lists. Every record carries a hash
 * string. KPIUserData stores the last register, login and payment dates as strings, and
 * KPIResponse holds a list of hash strings.
 */
using System.Collections.Generic;

namespace Game.Common.Model
{
    /// <summary>
    /// KPIの送信データ
    /// </summary>
    public class KPIModels
    {
        public int platform;
        public string device_id;
        /// <summary>
        /// Reference fields start as null; nothing in these classes creates the nested objects or
        /// lists.
        /// </summary>
        public KPIRegister register;
        public KPILogin login;
        public KPIPayment payment;
    }

    public class KPIRegister
    {
        public string hash;
        public string date;
    }

    public class KPILogin
    {
        /// <summary>
        /// Daily, monthly and continuity login records sit in separate lists, and any of them may
        /// be left null.
        /// </summary>
        public List<KPIDailyLogin> daily_login;
        public List<KPIMonthlyLogin> monthly_login;
        public List<KPIContinuity> continuity;
    }

    public class KPIDailyLogin
    {
        public string hash;
        public string date;
    }

    public class KPIMonthlyLogin
    {
        public string hash;
        /// <summary>
        /// Monthly records use numeric month and year, not a single date string.
        /// </summary>
        public int month;
        public int year;
    }

    public class KPIContinuity
    {
        public string hash;
        public string date;
        /// <summary>
        /// Continuity records add a day count to the hash and date.
        /// </summary>
        public int day;
    }

    public class KPIPayment
    {
        public List<KPIPaymentRecord> payment_record;
        public List<KPIDailyPayment> daily_payment;
        public List<KPIMonthlyPayment> monthly_payment;
    }

    public class KPIPaymentRecord
    {
        public string hash;
        /// <summary>
        /// The amount is held as a string, not a number, alongside a receipt number.
        /// </summary>
        public string amount;
        public string date;
        public string receipt_no;
    }

    public class KPIDailyPayment
    {
        public string hash;
        public string date;
    }

    public class KPIMonthlyPayment
    {
        public string hash;
        public int month;
        public int year;
    }

    /// <summary>
    /// 端末に残す前回の登録・ログイン・課金の日時
    /// </summary>
    public class KPIUserData
    {
        /// <summary>
        /// All three dates are plain strings; no format is enforced here.
        /// </summary>
        public string register_date;
        public string lastlogin_date;
        public string lastpayment_date;
    }

    /// <summary>
    /// サーバーが受け取ったデータのハッシュ
    /// </summary>
    public class KPIResponse
    {
        /// <summary>
        /// One string per hash; these shapes alone do not tie a hash to a particular sent record.
        /// </summary>
        public List<string> hash;
    }
}
