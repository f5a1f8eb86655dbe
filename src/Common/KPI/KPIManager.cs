/*
 * Records registration, login, payment and continuity events as hashed entries, stores them as
 * JSON in PlayerPrefs and posts them to a server, then drops the entries whose hashes the server
 * sends back. GetInstance creates one shared component, and Init must run before register, login
 * or pay, which throw otherwise. Each event method appends records, evicting the oldest entry
 * through RemoveFirstStoredHash when the total across the six lists reaches MaxRecordNum. It then
 * calls SaveToLocalStorageAndRequest, which writes both the record container and the user info and
 * starts a POST coroutine. HttpResponseHandler deletes the acknowledged entries and saves the
 * container again.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Common.KPI;
using Game.Common.Model;
using Game.Common.Request;
using LitJson;
using System;

namespace Game.Common.KPI
{
    public class KPIManager : MonoBehaviour
    {
        /// <summary>
        /// Static, so every GetInstance call in the process returns the same component once one
        /// exists.
        /// </summary>
        private static KPIManager instance;
        /// <summary>
        /// Set once by Init; later Init calls then do nothing beyond the null check.
        /// </summary>
        private bool initialized;
        private Game.Common.Interface.IEnvValues env;

        /// <summary>
        /// Instances come only from AddComponent in GetInstance; Unity creates MonoBehaviours
        /// itself, so this constructor is never called with new.
        /// </summary>
        private KPIManager() {}

        /// <summary>
        /// Keeps the GameObject created when no parent is given; it is not used after creation.
        /// </summary>
        private static UnityEngine.GameObject go = null;

        /// <summary>
        /// Method to initialize the KPI Manager
        /// </summary>
        /// <param name="parent">optional - The container being passed can be an object or script</param>
        /// <returns></returns>
        public static KPIManager GetInstance(UnityEngine.GameObject parent = null)
		{
			// If an instance already exists, the parent argument is ignored, and no second
			// component is added.
			if( instance == null)
			{
			    if( null == parent)
                {
                    // A dedicated GameObject is needed because a MonoBehaviour can exist only on a
                    // GameObject, and StartCoroutine in SaveToLocalStorageAndRequest needs this
                    // component to be alive.
                    go = new GameObject();
                    go.name = "KPI Manager";
		            go.SetActive(true);
                    // Keeps the manager, and any POST coroutine it is running, alive across scene
                    // loads.
                    GameObject.DontDestroyOnLoad(go);
                    instance = go.AddComponent<KPIManager>();
                }
                else
                {
                    // With a parent, the component's lifetime follows that GameObject, so
                    // destroying the parent also stops this manager.
                    instance = parent.AddComponent<KPIManager>();
                }
			}

		    return instance;
		}

        /// <summary>
        /// Initialize the KPI Manager
        /// </summary>
        /// <param name="env">an implementation of the IEnvValues interface</param>
        public void Init(Game.Common.Interface.IEnvValues env)
        {
            // Checked before the initialized flag, so passing null throws even on a repeated call.
            if (null == env)
            {
                throw new ApplicationException("The interface IEnvValues has to be implemented");
            }

            // A second Init, even with a different env, keeps the first env and the loaded data.
            if (!initialized)
            {
                // PlayerPrefs.GetString returns an empty string for a missing key, so both a
                // missing key and an empty stored value lead to a fresh container.
                keyExists = Actions.HasKey(dataKeyName);
                storedData = Actions.GetValue(dataKeyName);

                // Every list is created empty because GetCurrentDataCount adds up all six counts
                // and the event methods call Add directly, so none of them may be null.
                if (!keyExists || string.IsNullOrEmpty(storedData))
                {
                    this.container = new KPIModels();
                    this.rg = new KPIRegister();
                    this.lg = new KPILogin();
                    this.pm = new KPIPayment();

                    lg.daily_login = new List<KPIDailyLogin>();
                    lg.monthly_login = new List<KPIMonthlyLogin>();
                    lg.continuity = new List<KPIContinuity>();
                    pm.payment_record = new List<KPIPaymentRecord>();
                    pm.daily_payment = new List<KPIDailyPayment>();
                    pm.monthly_payment = new List<KPIMonthlyPayment>();

                    container.register = this.rg;
                    container.login = this.lg;
                    container.payment = this.pm;

                    this.info = new KPIUserData();
				}
				else
				{
                    //if there is data, transform the string to model
                    this.container = JsonMapper.ToObject<KPIModels>(storedData);
                    // User info, such as the last login, payment and register dates, is stored
                    // under its own key, separate from the records that are posted.
                    string lastInfo = Actions.GetValue(this.infoKeyName);
                    if (!string.IsNullOrEmpty(lastInfo))
                    {
                        info = JsonMapper.ToObject<KPIUserData>(lastInfo);
                    }
                }
                this.env = env;
                // Written on every Init, so any stored platform value is replaced before the next
                // save.
                this.container.platform = 2;
                // The device id is taken from env again and is part of every record hash built
                // later.
                this.container.device_id = this.env.GetDeviceID();

				// Month and year are read once here; login and pay compare stored dates against
				// these values, not against the time of the call.
				DateTime currentTime = this.env.GetCurrentTime();
				this.month = currentTime.Month;
				this.year = currentTime.Year;

                initialized = true;
            }
        }

        /// <summary>
        /// Method to update the register module of the KPI
        /// </summary>
        public void register()
        {
            //check if initialized
            if (!this.initialized)
            {
                throw new ApplicationException("the instance needs to be initialized");
            }

            if (null == env)
            {
                throw new ApplicationException("The interface IEnvValues has to be implemented");
            }

            //Update the Registration Hash and date
            container.register.hash = Actions.CreateHash(this.env.GetDeviceID());
            // DateTime.ToString output depends on the current culture; CheckContinuity reads
            // register_date back with DateTime.Parse, which also uses the current culture.
            container.register.date = env.GetCurrentTime().ToString();
            // register_date is what lets CheckContinuity run; until register is called, no
            // continuity records are made.
            info.register_date = env.GetCurrentTime().ToString();
            // The register hash is posted with the whole container and stays stored until the
            // server echoes it back.
            SaveToLocalStorageAndRequest();
        }

        /// <summary>
        /// Method to update the login module of the KPI
        /// </summary>
        public void login()
        {
            if (!initialized)
            {
                throw new ApplicationException("the instance needs to be initialized");
            }

            if (null == env)
            {
                throw new ApplicationException("The interface IEnvValues has to be implemented");
            }

            DateTime lastLogin;
            // An empty lastlogin_date means no login has been recorded yet, which leads to the
            // first-login branch at the bottom.
            if (!string.IsNullOrEmpty(info.lastlogin_date))
			{
                lastLogin = System.DateTime.Parse(info.lastlogin_date);

                // A last login in an earlier year than the Init year always means a new day and a
                // new month, so both records are added and continuity is checked.
                if (lastLogin.Year < year)
                {
                    KPIDailyLogin daily = new KPIDailyLogin();
                    // The kind prefix keeps hashes of different record kinds apart even when they
                    // share the same timestamp and device id; CreateHash returns 40 lowercase hex
                    // characters.
                    daily.hash = Actions.CreateHash("DailyLogin" + env.GetCurrentTime().ToString() + container.device_id);
                    // The chained assignment stores the same timestamp in the record and in
                    // lastlogin_date, which the next login call compares against.
                    daily.date = info.lastlogin_date = env.GetCurrentTime().ToString();

                    KPIMonthlyLogin monthly = new KPIMonthlyLogin();
                    monthly.hash = Actions.CreateHash("MonthlyLogin" + env.GetCurrentTime().ToString() + container.device_id);
                    monthly.month = month;
                    monthly.year = year;

                    // The cap counts records of all six kinds together. For example, at 50 entries
                    // the oldest daily login is removed, which gives 49, and the Add brings the
                    // total back to 50.
                    if (GetCurrentDataCount() >= MaxRecordNum)
                    {
                        RemoveFirstStoredHash("DailyLogin");
                        container.login.daily_login.Add(daily);
                    }
                    else
                    {
                        container.login.daily_login.Add(daily);
                    }

                    // Counted again because the daily Add just above may have brought the total
                    // back up to the cap.
                    if (GetCurrentDataCount() >= MaxRecordNum)
                    {
                        RemoveFirstStoredHash("MonthlyLogin");
                        container.login.monthly_login.Add(monthly);
                    }
                    else
                    {
                        container.login.monthly_login.Add(monthly);
                    }

                    // Continuity is only checked when a daily login is recorded, so a milestone
                    // day is missed if no new-day login happens on it.
                    this.CheckContinuity();

                    SaveToLocalStorageAndRequest();
                }
                else if (lastLogin.Year == env.GetCurrentTime().Year)
				{
					// Same year but an earlier month than at Init. For example, a last login in
					// March with Init in April adds one monthly record.
					if(lastLogin.Month < month)
					{
                        KPIMonthlyLogin monthly = new KPIMonthlyLogin();
                        monthly.hash = Actions.CreateHash("MonthlyLogin" + env.GetCurrentTime().ToString() + container.device_id);
                        monthly.month = month;
                        monthly.year = year;

                        if (GetCurrentDataCount() >= MaxRecordNum)
                        {
                            RemoveFirstStoredHash("MonthlyLogin");
                            container.login.monthly_login.Add(monthly);
                        }
                        else
                        {
                            container.login.monthly_login.Add(monthly);
                        }
                    }

                    // DayOfYear gives a new-day check within the same year. For example, a last
                    // login on 5 March and a call on 6 March adds a daily record; a second call on
                    // the same day adds nothing.
                    if(lastLogin.DayOfYear < env.GetCurrentTime().DayOfYear)
					{
                        KPIDailyLogin daily = new KPIDailyLogin();
                        daily.hash = Actions.CreateHash("DailyLogin" + env.GetCurrentTime().ToString() + container.device_id);
                        daily.date = info.lastlogin_date = env.GetCurrentTime().ToString();

                        if (GetCurrentDataCount() >= MaxRecordNum)
                        {
                            RemoveFirstStoredHash("DailyLogin");
                            container.login.daily_login.Add(daily);
                        }
                        else
                        {
                            container.login.daily_login.Add(daily);
                        }

                        // Saving happens only inside this block, so a new month without a new day
                        // updates the container in memory but does not write it or post it.
                        this.CheckContinuity();
                        SaveToLocalStorageAndRequest();
                    }
                }
                else
                {
                    // Reached when the last login's year is later than the current year, for
                    // example after the device clock has been set back.
                    throw new ApplicationException("Invalid date");
                }
            }
			else
			{
                // A first login records both a daily and a monthly entry without checking the cap
                // or continuity.
                KPIDailyLogin daily = new KPIDailyLogin();
                daily.hash = Actions.CreateHash("DailyLogin" + env.GetCurrentTime().ToString() + container.device_id);
                daily.date = env.GetCurrentTime().ToString();
                info.lastlogin_date =  env.GetCurrentTime().ToString();

                KPIMonthlyLogin monthly = new KPIMonthlyLogin();
                monthly.hash = Actions.CreateHash("MonthlyLogin" + env.GetCurrentTime().ToString() + container.device_id);
                monthly.month = month;
                monthly.year = year;

                // These Adds skip the cap check, so the total can go past MaxRecordNum on this
                // path.
                container.login.daily_login.Add(daily);
                container.login.monthly_login.Add(monthly);

                SaveToLocalStorageAndRequest();
            }
        }

        /// <summary>
        /// Method to update the payment module of the KPI
        /// </summary>
        /// <param name="receipt_number">string</param>
        /// <param name="payment_amount">string</param>
        public void pay(string receipt_number = null, string payment_amount = null)
        {
            //check if initialized
            if (!initialized)
            {
                throw new ApplicationException("the instance needs to be initialized");
            }

            if (null == env)
            {
                throw new ApplicationException("The interface IEnvValues has to be implemented");
            }

            // Every pay call adds a payment record, whatever the date, before the daily and
            // monthly payment logic runs.
            KPIPaymentRecord record = new KPIPaymentRecord();
            record.hash = Actions.CreateHash("PaymentRecord" + env.GetCurrentTime().ToString() + container.device_id);
            record.amount = payment_amount;
            record.date = env.GetCurrentTime().ToString();
            record.receipt_no = receipt_number;

            if (GetCurrentDataCount() >= MaxRecordNum)
            {
                RemoveFirstStoredHash("PaymentRecord");
                container.payment.payment_record.Add(record);
            }
            else
            {
                container.payment.payment_record.Add(record);
            }
            
            // Both dates must be set; if either is empty, the payment is handled like a first
            // payment and gets both daily and monthly records.
            if (!string.IsNullOrEmpty(info.lastpayment_date) && (!string.IsNullOrEmpty(info.lastlogin_date)))
			{
                DateTime lastPayment = System.DateTime.Parse(info.lastpayment_date);

                // Same year, month and day logic as login, but it compares against
                // lastpayment_date.
                if (lastPayment.Year < this.year)
                {
                    KPIDailyPayment daily = new KPIDailyPayment();
                    daily.hash = Actions.CreateHash("DailyPayment" + env.GetCurrentTime().ToString() + container.device_id);
                    daily.date = env.GetCurrentTime().ToString();

                    KPIMonthlyPayment monthly = new KPIMonthlyPayment();
                    monthly.hash = Actions.CreateHash("MonthlyPayment" + env.GetCurrentTime().ToString() + container.device_id);
                    monthly.month = month;
                    monthly.year = year;

                    if (GetCurrentDataCount() >= MaxRecordNum)
                    {
                        RemoveFirstStoredHash("DailyPayment");
                        container.payment.daily_payment.Add(daily);
                    }
                    else
                    {
                        container.payment.daily_payment.Add(daily);
                    }

                    if (GetCurrentDataCount() >= MaxRecordNum)
                    {
                        RemoveFirstStoredHash("MonthlyPayment");
                        container.payment.monthly_payment.Add(monthly);
                    }
                    else
                    {
                        container.payment.monthly_payment.Add(monthly);
                    }
                }else if (lastPayment.Year == env.GetCurrentTime().Year)
				{
					if(lastPayment.Month < month)
					{
                        KPIMonthlyPayment monthly = new KPIMonthlyPayment();
                        monthly.hash = Actions.CreateHash("MonthlyPayment" + env.GetCurrentTime().ToString() + container.device_id);
                        monthly.month = month;
                        monthly.year = year;

                        if (GetCurrentDataCount() >= MaxRecordNum)
                        {
                            RemoveFirstStoredHash("MonthlyPayment");
                            container.payment.monthly_payment.Add(monthly);
                        }
                        else
                        {
                            container.payment.monthly_payment.Add(monthly);
                        }
                    }

                    if (lastPayment.DayOfYear < env.GetCurrentTime().DayOfYear)
					{
                        KPIDailyPayment daily = new KPIDailyPayment();
                        daily.hash = Actions.CreateHash("DailyPayment" + env.GetCurrentTime().ToString() + container.device_id);
                        daily.date = env.GetCurrentTime().ToString();

                        if (GetCurrentDataCount() >= MaxRecordNum)
                        {
                            RemoveFirstStoredHash("DailyPayment");
                            container.payment.daily_payment.Add(daily);
                        }
                        else
                        {
                            container.payment.daily_payment.Add(daily);
                        }
                    }
                }
                else
                {
                    // The payment record added above stays in the in-memory container, but nothing
                    // is saved on this path.
                    throw new ApplicationException("Invalid date");
                }
            }
			else
			{
                // First payment: both records are added without the cap check.
                KPIDailyPayment daily = new KPIDailyPayment();
                daily.hash = Actions.CreateHash("DailyPayment" + env.GetCurrentTime().ToString() + container.device_id);
                daily.date = env.GetCurrentTime().ToString();

                KPIMonthlyPayment monthly = new KPIMonthlyPayment();
                monthly.hash = Actions.CreateHash("MonthlyPayment" + env.GetCurrentTime().ToString() + container.device_id);
                monthly.month = month;
                monthly.year = year;

                container.payment.daily_payment.Add(daily);
                container.payment.monthly_payment.Add(monthly);
            }
            // Updated on every path that does not throw, so the next pay call compares against
            // this call's time.
            info.lastpayment_date = env.GetCurrentTime().ToString();
            SaveToLocalStorageAndRequest();
        }

        /// <summary>
        /// Writes the record container under "KPI" and the user info under "KPI_PERM", then posts
        /// only the container JSON.
        /// </summary>
        private void SaveToLocalStorageAndRequest()
        {
            //transform data to string
            string revData = JsonMapper.ToJson(container);

            //save data
            Actions.SetKey(dataKeyName, revData);
            // save user info
            string infodata = JsonMapper.ToJson(info);
            Actions.SetKey(infoKeyName, infodata);

            string server_url = env.GetServerURL();
            // The coroutine runs on this component; HttpResponseHandler receives the result when
            // the request completes.
            StartCoroutine(HttpRequest.Post(server_url, revData, HttpResponseHandler));
        }

        /// <summary>
        /// Adds a continuity record when the whole number of days since registration is exactly 3,
        /// 7, 14, 28, 56 or 84.
        /// </summary>
        private void CheckContinuity()
        {
            // Nothing happens until register has stored a date.
            if (string.IsNullOrEmpty(info.register_date))
            {
                return;
            }

			System.DateTime r = System.DateTime.Parse(info.register_date); //DateTime .Parse:字符串 = > 时间
			DateTime registerDate = r;

            // The register date minus now is negative, and Days drops the fractional part. For
            // example, 3 days and 5 hours gives -3, and Abs turns that into 3, which matches the
            // first case.
            TimeSpan temp = registerDate.Subtract(env.GetCurrentTime());
            int diffDay = Math.Abs(temp.Days);

            KPIContinuity continuity = new KPIContinuity();
            continuity.hash = Actions.CreateHash("Continuity" + env.GetCurrentTime().ToString() + container.device_id);
            continuity.date = env.GetCurrentTime().ToString();

            bool shouldAdd = false;

            switch (diffDay)
            {
                case 3:
                    continuity.day = 3;
                    shouldAdd = true;
                    break;
                case 7:
                    continuity.day = 7;
                    shouldAdd = true;
                    break;
                case 14:
                    continuity.day = 14;
                    shouldAdd = true;
                    break;
                case 28:
                    continuity.day = 28;
                    shouldAdd = true;
                    break;
                case 56:
                    continuity.day = 56;
                    shouldAdd = true;
                    break;
                case 84:
                    continuity.day = 84;
                    shouldAdd = true;
                    break;
                default:
                    break;
            }

            // On a non-milestone day the continuity built above is dropped and nothing is added.
            if (shouldAdd)
            {
                if (GetCurrentDataCount() >= MaxRecordNum)
                {
                    RemoveFirstStoredHash("Continuity");
                    container.login.continuity.Add(continuity);
                }
                else
                {
                    container.login.continuity.Add(continuity);
                }
            }
        }

        /// <summary>
        /// Removes the oldest entry, at index 0, from the named list. If that list is null or
        /// empty, goto moves on through a fixed cycle: DailyLogin, MonthlyLogin, Continuity,
        /// PaymentRecord, DailyPayment, MonthlyPayment, then back to DailyLogin. Every caller first
        /// checks that the total is at least MaxRecordNum, so some list has an entry and the cycle
        /// stops.
        /// </summary>
        private void RemoveFirstStoredHash(string listname)
        {
            switch (listname)
            {
                case "DailyLogin":

                    if (container.login.daily_login != null && container.login.daily_login.Count > 0)
                    {
                        container.login.daily_login.RemoveAt(0);
                        break;
                    }
                    goto case "MonthlyLogin";

                case "MonthlyLogin":

                    if (container.login.monthly_login != null && container.login.monthly_login.Count > 0)
                    {
                        container.login.monthly_login.RemoveAt(0);
                        break;
                    }
                    goto case "Continuity";

                case "Continuity":

                    if (container.login.continuity != null && container.login.continuity.Count > 0)
                    {
                        container.login.continuity.RemoveAt(0);
                        break;
                    }
                    goto case "PaymentRecord";

                case "PaymentRecord":

                    if (container.payment.payment_record != null && container.payment.payment_record.Count > 0)
                    {
                        container.payment.payment_record.RemoveAt(0);
                        break;
                    }
                    goto case "DailyPayment";

                case "DailyPayment":

                    if (container.payment.daily_payment != null && container.payment.daily_payment.Count > 0)
                    {
                        container.payment.daily_payment.RemoveAt(0);
                        break;
                    }
                    goto case "MonthlyPayment";

                case "MonthlyPayment":

                    if (container.payment.monthly_payment != null && container.payment.monthly_payment.Count > 0)
                    {
                        container.payment.monthly_payment.RemoveAt(0);
                    }
                    else
                    {
                        // Closes the cycle back to the daily logins; a break in any case ends the
                        // search after one removal.
                        goto case "DailyLogin";
                    }
                    break;

            }
        }

        /// <summary>
        /// The status must match "OK" exactly; any other value is thrown as the exception message.
        /// </summary>
        public void HttpResponseHandler(string status, string contents)
        {
			if (status == "OK")
			{
                KPIResponse response = JsonMapper.ToObject<KPIResponse>(contents);
				int before = GetCurrentDataCount();
				// A response with no hashes throws, so the container is not saved again on that
				// path.
				if (null != response && response.hash.Count > 0)
				{
					DeleteStoredHashes (response);
				}
				else
				{
					throw new ApplicationException("No hashes in the response");
				}

				// Only the container is saved again here; user info is written only by
				// SaveToLocalStorageAndRequest.
				string revData = JsonMapper.ToJson (container);
                int after = GetCurrentDataCount();

                Actions.SetKey(dataKeyName, revData);
			}
            else
            {
                throw new ApplicationException(status);
			}
        }

        /// <summary>
        /// Each echoed hash removes at most one stored entry because the hash is removed from the
        /// response once matched. Later categories then check only the hashes left over. Indices
        /// are walked backwards so that RemoveAt never shifts an element that has not been visited
        /// yet.
        /// </summary>
        private void DeleteStoredHashes(KPIResponse response)
        {
		if (container.register.hash != null)
		{
                    for (int i_response = response.hash.Count - 1; i_response >= 0; i_response--)
                    {
                        // Replacing register with a new KPIRegister clears its hash, so the next
                        // Init finds a null hash and skips this block.
                        if (response.hash[i_response] == container.register.hash)
                        {
                            container.register = new KPIRegister();
                            response.hash.RemoveAt(i_response);
                            break;
                        }
                    }
			    }

                // When all echoed hashes have already been matched, the remaining categories are
                // skipped.
                if (response.hash.Count > 0 && container.login.daily_login != null && container.login.daily_login.Count > 0)
                {
                    for (int i_response = response.hash.Count - 1; i_response >= 0; i_response--)
                    {
                        for (int i_daily = container.login.daily_login.Count - 1; i_daily >= 0; i_daily--)
                        {
                            if (response.hash[i_response] == container.login.daily_login[i_daily].hash)
                            {
                                container.login.daily_login.RemoveAt(i_daily);
                                // After this removal the outer loop goes on with i_response - 1,
                                // which is still valid because RemoveAt shifts only the entries
                                // above the removed index.
                                response.hash.RemoveAt(i_response);
                                break;
                            }
                        }
                    }
                }

                if (response.hash.Count > 0 && container.login.monthly_login != null && container.login.monthly_login.Count > 0)
                {
                    for (int i_response = response.hash.Count - 1; i_response >= 0; i_response--)
				    {
                        for (int i_monthly = container.login.monthly_login.Count - 1; i_monthly >= 0; i_monthly--)
                        {
                            if (response.hash[i_response] == container.login.monthly_login[i_monthly].hash)
                            {
                                container.login.monthly_login.RemoveAt(i_monthly);
                                response.hash.RemoveAt(i_response);
                                break;
                            }
                        }
                    }
			    }

                if (response.hash.Count > 0 && container.login.continuity != null && container.login.continuity.Count > 0)
                {
                    for (int i_response = response.hash.Count - 1; i_response >= 0; i_response--)
				    {
                        for (int i_continuity = container.login.continuity.Count - 1; i_continuity >= 0; i_continuity--)
                        {
                            if (response.hash[i_response] == container.login.continuity[i_continuity].hash)
                            {
                                container.login.continuity.RemoveAt(i_continuity);
                                response.hash.RemoveAt(i_response);
                                break;
                            }
                        }
                    }
			    }

                if (response.hash.Count > 0 && container.payment.payment_record != null && container.payment.payment_record.Count > 0)
                {
                    for (int i_response = response.hash.Count - 1; i_response >= 0; i_response--)
				    {
                        for (int i_record = container.payment.payment_record.Count - 1; i_record >= 0; i_record--)
                        {
                            if (response.hash[i_response] == container.payment.payment_record[i_record].hash)
                            {
                                container.payment.payment_record.RemoveAt(i_record);
                                response.hash.RemoveAt(i_response);
                                break;
                            }
                        }
                    }
			    }

                if (response.hash.Count > 0 && container.payment.daily_payment != null && container.payment.daily_payment.Count>0 )
                {
                    for (int i_response = response.hash.Count - 1; i_response >= 0; i_response--)
				    {
                        for (int i_daily = container.payment.daily_payment.Count - 1; i_daily >= 0; i_daily--)
                        {
                            if (response.hash[i_response] == container.payment.daily_payment[i_daily].hash)
                            {
                                container.payment.daily_payment.RemoveAt(i_daily);
                                response.hash.RemoveAt(i_response);
                                break;
                            }
                        }
                    }
			    }

                if (response.hash.Count > 0 && container.payment.monthly_payment != null && container.payment.monthly_payment.Count>0)
                {
                    for (int i_response = response.hash.Count - 1; i_response >= 0; i_response--)
				    {
                        for (int i_monthly = container.payment.monthly_payment.Count - 1; i_monthly >= 0; i_monthly--)
                        {
                            if (response.hash[i_response] == container.payment.monthly_payment[i_monthly].hash)
                            {
                                container.payment.monthly_payment.RemoveAt(i_monthly);
                                response.hash.RemoveAt(i_response);
                                break;
                            }
                        }
                    }
			    }
        }

        /// <summary>
        /// The register entry is not counted, so the cap of 50 applies only to the six list
        /// categories.
        /// </summary>
        private int GetCurrentDataCount()
        {
            int count = container.login.daily_login.Count + container.login.monthly_login.Count + container.login.continuity.Count
                + container.payment.payment_record.Count + container.payment.daily_payment.Count + container.payment.monthly_payment.Count;
            return count;
        }

		//	KPImanager
		private string dataKeyName = "KPI";
		/// <summary>
		/// Holds the user info dates, which are kept on the device and never posted.
		/// </summary>
		private string infoKeyName = "KPI_PERM";

		/// <summary>
		/// The object that is serialized, saved and posted; rg, lg and pm are used only to build a
		/// fresh one in Init.
		/// </summary>
		private Game.Common.Model.KPIModels container;
		private Game.Common.Model.KPIRegister rg;
		private Game.Common.Model.KPILogin lg;
		private Game.Common.Model.KPIPayment pm;
		/// <summary>
		/// Holds the last login, last payment and register dates that the event methods compare
		/// against.
		/// </summary>
		private Game.Common.Model.KPIUserData info;

		/// <summary>
		/// Filled only during Init, to choose between fresh data and stored JSON.
		/// </summary>
		private string storedData;
		private bool keyExists;
		/// <summary>
		/// Set from the current time once in Init, for example month 4 and year 2024 for an Init in
		/// April 2024.
		/// </summary>
		private int month, year;
		/// <summary>
		/// Total cap on entries across the six lists, checked before each capped Add.
		/// </summary>
		private int MaxRecordNum = 50;

		private static Dictionary<string, int> kl;
	}
}
