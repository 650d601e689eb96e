/*
 * Reads and writes a conference registration database over one OleDb connection. It covers people,
 * companies (MASTERINFO rows, handled as groups), payments, events, rate categories,
 * registrations, history, users, license rows and a shared workstation lock. Connect must run
 * first because it sets moDB and moCommand, which the other methods pass to DBDataHelper with
 * their SQL and parameters. Each method closes its reader before issuing its next query, so nested
 * loads such as a category per person run after the outer reader is drained. Most deletes only set
 * a Deleted flag, and most writes pick insert or update by whether the entity's Guid is empty.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.Collections;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Data.OleDb;
using System.Xml;
using GalneTix.Entities;
using GalneTix.Security;



namespace GalneTix.Data
{
    /// <summary>
    /// Summary description for dbengine.
    /// </summary>
    public class DBEngine
    {
        /// <summary>
        /// Connection set by Connect and handed to every DBDataHelper call in the class. Disconnect
        /// closes it but keeps the reference, so the field is never null again once Connect has
        /// run.
        /// </summary>
        protected OleDbConnection moDB;
        /// <summary>
        /// Command object created alongside each connection and reused by all queries. Connect does
        /// not attach it to moDB; both are passed together to the helpers on every call. Because
        /// one command and one connection are shared, each reader is closed before the next
        /// statement runs.
        /// </summary>
        protected OleDbCommand moCommand;
        // change this to switch full logging on off
        private bool mflgDebug = true;
       
        #region Constructor

        /// <summary>
        ///		Sole constructor
        /// </summary>
        public DBEngine()
        {
        }
        #endregion

        #region Connection Functions
        /// <summary>
        /// Closes the current connection when one exists. The field is not cleared, so a later
        /// Connect closes the same object again before replacing it.
        /// </summary>
        public void Disconnect()
        {
            if (moDB != null)
                moDB.Close();
        }

        /// <summary>
        /// Replaces any existing connection with a new one opened from sConnect, plus a fresh
        /// command. It returns true on success and throws on any failure, so callers never see
        /// false.
        /// </summary>
        public bool Connect(string sConnect)
        {
            // The previous connection is closed before the field is overwritten, so switching
            // databases does not leave the old handle open.
            if (moDB != null)
                moDB.Close();

            try
            {
                moDB = new OleDbConnection();
                moDB.ConnectionString = sConnect;
                moDB.Open();
                // A new command is made for each connection. Every later query method passes this
                // command and moDB to DBDataHelper as a pair.
                moCommand = new OleDbCommand();
                return true;
            }
            catch (Exception e)
            {
                // Any failure, such as a bad connection string, a missing file or a provider
                // error, is rethrown as a plain Exception whose message carries the provider's
                // text. moDB then refers to the connection object that failed to open.
                throw new Exception("Unable to connect to db:" + e.Message);
            }
        }

        /// <summary>
        /// Checks whether sConnect opens a database holding the conference tables. It uses a
        /// private connection rather than moDB, so the class's current connection is left as it
        /// was. Returns true when every probe query succeeds; otherwise returns false and writes an
        /// explanation into sResult.
        /// </summary>
        public bool IsDatabase(string sConnect, ref string sResult)
        {
            OleDbConnection oDB = null;
            OleDbCommand oCom;
            // Separates the two failure kinds in the catch block. It stays false if Open itself
            // failed and becomes true once the connection is open and a table query fails.
            bool flgConnect = false;

            try
            {
                oDB = new OleDbConnection();
                oDB.ConnectionString = sConnect;
                oDB.Open();
                oCom = new OleDbCommand();
                oCom.Connection = oDB;
                flgConnect = true;
                // ExecuteNonQuery is used only as a probe and its count result is discarded. A
                // table that does not exist raises OleDbException, which ends the probe at the
                // first absent table.
                oCom.CommandText = "Select count(*) from ConferenceInfo";
                oCom.ExecuteNonQuery();
                oCom.CommandText = "Select count(*) from Event";
                oCom.ExecuteNonQuery();
                oCom.CommandText = "Select count(*) from Event";
                oCom.ExecuteNonQuery();
                oCom.CommandText = "Select count(*) from PAYMENT";
                oCom.ExecuteNonQuery();
                oCom.CommandText = "Select count(*) from PERSON";
                oCom.ExecuteNonQuery();
                oCom.CommandText = "Select count(*) from RATEINFO";
                oCom.ExecuteNonQuery();
                oCom.CommandText = "Select count(*) from REGISTEREDEVENTS";
                oCom.ExecuteNonQuery();
                // On success the private connection is closed and sResult is left exactly as the
                // caller passed it.
                oDB.Close();
                return true;
            }
            catch (OleDbException e)
            {
                // The private connection is closed on this path too, because it is never assigned
                // to moDB and nothing else would close it.
                if (oDB != null) oDB.Close();
                sResult = e.Message;
                // Once the open had succeeded, the provider's message is replaced by a fixed one.
                // A failed table query on an open connection is treated as a file without
                // conference data, while a failed open keeps the provider's own message.
                if (flgConnect)
                    sResult = "This file does not contain conference data";
                return false;
            }
        }
        #endregion
        #region Person Functions

        /// <summary>
        /// Returns all people in company
        /// </summary>
        /// <param name="gCompanyID">The company to use</param>
        /// <returns>The people</returns>
        public PersonList PersonListGet(Guid gCompanyID)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            PersonList oList = new PersonList();
            Person oPerson;
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            DateTime dtTime = DateTime.MinValue;

            // LogStart and LogEnd bracket the method only when mflgDebug is set. dtTime is passed
            // by reference to both, so the pair work on the same variable. The same bracket
            // appears in most methods below.
            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Only people of the given company whose Deleted flag is false are read. The literal
            // False is the Jet boolean keyword.
            sSQL.Append("Select * from PERSON where CompanyID=@COMPANYID");
            sSQL.Append(" AND Deleted=False");
            oParms.Add(DBDataHelper.CreateParm("@COMPANYID", gCompanyID));

            // OpenDR runs the statement on the shared command and connection with the bound
            // parameter list and returns the reader that the loop consumes.
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);
            while (oDr.Read())
            {
                // PersonRead fills only the category ID of each person's rate. The full category
                // is loaded in a second step, after this reader is closed.
                oPerson = PersonRead(oDr);
                oList.Add(oPerson);
            }
            // The reader must be closed before CategoryGet runs. An open OleDbDataReader keeps its
            // connection busy, and CategoryGet issues its own query on the same connection.
            DBDataHelper.CloseDR(moCommand, oDr);

            foreach (Person clPerson in oList)
            {
                // This costs one extra query per person: a company with 20 people takes 21 queries
                // in all. CategoryGet returns a blank Category rather than null when the rate ID
                // has no row, so oRate is always replaced by a non-null object.
                clPerson.oRate = CategoryGet(clPerson.oRate.gCategoryID);
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return oList;
        }

        /// <summary>
        /// Gets person
        /// </summary>
        /// <param name="gPersonID">The id of the person</param>
        /// <returns>the person</returns>
        public Person PersonGet(Guid gPersonID)
        {
            Person oPerson;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // The public overload always loads deeply, so the returned person carries a full
            // Category in oRate, not just its ID.
            oPerson = PersonGet(gPersonID, true);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return oPerson;
        }

        /// <summary>
        /// Gets person
        /// </summary>
        /// <param name="gPersonID">The id of the person</param>
        /// <param name="flgDeep">Deep get or not</param>
        /// <returns>the person</returns>
        protected Person PersonGet(Guid gPersonID, bool flgDeep)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            Person clPerson = null;
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // There is no Deleted filter here, so a soft-deleted person can still be read back by
            // ID. The history code below reads stored copies this way before writing changes.
            sSQL.Append("Select * from PERSON where PERSONID=@PERSONID");
            oParms.Add(DBDataHelper.CreateParm("@PERSONID", gPersonID));

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            // At most one row is read. When the ID has no row, clPerson stays null.
            if (oDr.Read())
            {
                clPerson = PersonRead(oDr);
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            // With flgDeep true the caller must pass an existing ID, because clPerson is
            // dereferenced here. With flgDeep false a missing ID simply returns null.
            if (flgDeep)
            {
                clPerson.oRate = CategoryGet(clPerson.oRate.gCategoryID);
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clPerson;
        }

        /// <summary>
        /// Reads a person from the datareader
        /// </summary>
        /// <param name="oDr">the datareader</param>
        /// <returns>The person</returns>
        protected Person PersonRead(OleDbDataReader oDr)
        {
            // Columns are read by name and passed through ToString. CompanyID, PersonID and RateID
            // must therefore hold text the Guid constructor accepts; a null column reads as an
            // empty string and raises FormatException.
            Person oPerson = new Person();
            oPerson.gCompanyID = new Guid(oDr["CompanyID"].ToString());
            oPerson.gPersonID = new Guid(oDr["PersonID"].ToString());
            // This assignment requires the Person constructor to have created oRate. Only the
            // category ID is set here; callers replace oRate through CategoryGet when they need
            // the description and value.
            oPerson.oRate.gCategoryID = new Guid(oDr["RateID"].ToString());
            oPerson.oName = new Name();
            oPerson.oName.sFirstName = oDr["FirstName"].ToString();
            oPerson.oName.sLastName = oDr["LastName"].ToString();
            oPerson.oName.sMI = oDr["MI"].ToString();
            oPerson.sTitle = oDr["Title"].ToString();
            return oPerson;
        }

        /// <summary>
        /// Puts the person into the db
        /// </summary>
        /// <param name="oPerson">The person</param>
        /// <param name="gModUserID">The modifying user</param>
        /// <returns>Succes</returns>
        protected bool PersonPut(Person oPerson, Guid gModUserID)
        {
            StringBuilder sSQL = new StringBuilder();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            bool flgSuccess = false;
            int iRowsAffected;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // The shared values are added first, in the order their placeholders appear in both
            // statements. Each branch then appends its own trailing values: the ID for an update,
            // or the creation fields and company for an insert. Keeping the list in placeholder
            // order matters because OleDb binds parameters by position.
            oParms.Add(DBDataHelper.CreateParm("@FIRSTNAME", oPerson.oName.sFirstName, 50));
            oParms.Add(DBDataHelper.CreateParm("@LASTNAME", oPerson.oName.sLastName, 50));
            oParms.Add(DBDataHelper.CreateParm("@MI", oPerson.oName.sMI, 1));
            oParms.Add(DBDataHelper.CreateParm("@TITLE", oPerson.sTitle, 50));
            oParms.Add(DBDataHelper.CreateParm("@RATEID", oPerson.oRate.gCategoryID));
            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));

            // A non-empty gPersonID selects an update of the existing row. Guid.Empty selects an
            // insert; that statement does not set PersonID, and no generated ID is written back
            // into oPerson.
            if (oPerson.gPersonID != Guid.Empty)
            {

                sSQL.Append("Update PERSON set ");
                sSQL.Append(" FirstName=@FIRSTNAME, ");
                sSQL.Append(" LastName=@LASTNAME, ");
                sSQL.Append(" MI=@MI, ");
                sSQL.Append(" Title=@TITLE, ");
                sSQL.Append(" RateID=@RATEID, ");
                sSQL.Append(" ModifyDate=@MODDATE, ");
                sSQL.Append(" ModifiedBy=@MODUSER ");
                sSQL.Append(" where PERSONID=@PERSONID ");
                oParms.Add(DBDataHelper.CreateParm("@PERSONID", oPerson.gPersonID));
            }
            else
            {
                // The insert also records CompanyID and the creation audit fields. The update
                // branch leaves those columns untouched, so moving a person to another company is
                // not possible through this method.
                sSQL.Append(" Insert into PERSON ( ");
                sSQL.Append(" FirstName, LastName, MI, Title, RateID, ModifyDate,");
                sSQL.Append(" ModifiedBy, CreateDate, CreatedBy, CompanyID ) ");
                sSQL.Append(" Values (@FIRSTNAME, @LASTNAME, @MI, ");
                sSQL.Append(" @TITLE, @RATEID, @MODIFYDATE, @MODIFYBY, ");
                sSQL.Append(" @CREATEDATE, @CREATEUSER, @COMPANYID)");
                oParms.Add(DBDataHelper.CreateParm("@CREATEDATE", DateTime.Now));
                oParms.Add(DBDataHelper.CreateParm("@CREATEUSER", gModUserID));
                oParms.Add(DBDataHelper.CreateParm("@COMPANYID", oPerson.gCompanyID));
            }

            iRowsAffected = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
            // Success means at least one row changed. An update for an ID that has no row affects
            // zero rows and returns false; it does not fall back to an insert.
            if (iRowsAffected > 0)
            {
                flgSuccess = true;
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return flgSuccess;
        }

        /// <summary>
        /// Deletes a person from the db
        /// </summary>
        /// <param name="gPersonID">The person id to delete</param>
        /// <param name="gModUserID">The user doing the deleting</param>
        protected void PersonDelete(Guid gPersonID, Guid gModUserID)
        {
            StringBuilder sSQL;
            List<OleDbParameter> oParms;
            DateTime dtTime = DateTime.MinValue;
         
            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL = new StringBuilder();
            // Registrations are soft-deleted before the person. The DELETED=false condition limits
            // the update to active rows, so registrations deleted earlier keep their original
            // ModifyDate and ModifyBy.
            sSQL.Append(" update REGISTEREDEVENTS set ");
            sSQL.Append(" Deleted=true, ");
            sSQL.Append(" ModifyDate=@MODDATE, ");
            sSQL.Append(" ModifyBy=@MODUSER ");
            sSQL.Append(" WHERE ");
            sSQL.Append(" PERSONID=@PERSONID AND ");
            sSQL.Append(" DELETED=false ");

            // Each statement gets its own new parameter list, built in that statement's
            // placeholder order.
            oParms = new List<OleDbParameter>();
            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
            oParms.Add(DBDataHelper.CreateParm("@PERSONID", gPersonID));

            DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);

            // The person row is flagged, not removed. The two updates run as separate statements
            // with no transaction, unlike AttendeeGroupDelete, so a failure between them leaves
            // the registrations flagged and the person active.
            sSQL = new StringBuilder();
            sSQL.Append(" update PERSON set");
            sSQL.Append(" Deleted=true, ");
            sSQL.Append(" ModifyDate=@MODDATE, ");
            sSQL.Append(" ModifiedBy=@MODUSER ");
            sSQL.Append(" where PERSONID=@PERSONID ");

            oParms = new List<OleDbParameter>();
            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
            oParms.Add(DBDataHelper.CreateParm("@PERSONID", gPersonID));

            DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);
        }
        #endregion
        #region Payment Functions

        /// <summary>
        /// Gets the list of payments for a company
        /// </summary>
        /// <param name="gCompanyID">The company id</param>
        /// <returns>The payment list</returns>
        public PaymentList PaymentListGet(Guid gCompanyID) 
        {
            PaymentList clList = new PaymentList();
            DateTime dtTime = DateTime.MinValue;
            StringBuilder sSQL;
            OleDbDataReader oDr;
            Payment clPayment;
            List<OleDbParameter> oParms;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL = new StringBuilder();
            oParms = new List<OleDbParameter>();

            // Selects the company's payments that are not soft-deleted. Deleted=0 and
            // Deleted=false both test the Jet false value.
            sSQL.Append(" Select * from PAYMENT WHERE Deleted=0 And ");
            sSQL.Append(" CompanyID=@COMPANYID And Deleted=false ");
            oParms.Add(DBDataHelper.CreateParm("@COMPANYID", gCompanyID));

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);
            while (oDr.Read())
            {
                // Each row goes through PaymentRead, so its parsing rules for dates, amounts and
                // method codes apply to this list as well.
                clPayment = PaymentRead(oDr);
                clList.Add(clPayment);
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clList;
        }

        /// <summary>
        /// Get Payments
        /// </summary>
        public PaymentList PaymentsGet(DateTime dStartDate,
                                        DateTime dEndDate,
                                        Constants.PaymentMethod eMethod)
        {
            PaymentList clList = new PaymentList();
            DateTime dtTime = DateTime.MinValue;
            StringBuilder sSQL;
            OleDbDataReader oDr;
            Payment clPayment;
            List<OleDbParameter> oParms;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL = new StringBuilder();
            // oParms stays null when neither filter is added, and it is then passed to OpenDR as
            // null, as the parameterless queries elsewhere in the class do.
            oParms = null;

            sSQL.Append(" Select * from PAYMENT WHERE Deleted=0 ");
            // The date range applies only when both bounds are set, because DateTime.MinValue
            // stands for "no bound". Passing only a start date, with the end left at MinValue,
            // returns payments of every date. Between includes both end points.
            if (dStartDate != DateTime.MinValue && dEndDate != DateTime.MinValue)
            {
                sSQL.Append(" And CreateDate Between @STATEDATE And @ENDDATE ");
                oParms = new List<OleDbParameter>();
                oParms.Add(DBDataHelper.CreateParm("@STARTDATE", dStartDate));
                oParms.Add(DBDataHelper.CreateParm("@ENDDATE", dEndDate));
            }

            // PaymentMethod.invalid means no method filter. Any other value appends a PaymentType
            // test, creating the parameter list here if the date branch did not.
            if (eMethod != Constants.PaymentMethod.invalid)
            {
                sSQL.Append(" And PaymentType = @PAYMENTMETHOD ");
                if (oParms == null)
                    oParms = new List<OleDbParameter>();

                // The enum value itself is handed to CreateParm. PaymentRead later reads
                // PaymentType back as an integer and casts it to the enum.
                oParms.Add(DBDataHelper.CreateParm("@PAYMENTMETHOD", eMethod));
            }
            // The newest payments come first.
            sSQL.Append(" ORDER BY CreateDate DESC ");

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);
            while (oDr.Read())
            {
                clPayment = PaymentRead(oDr);
                clList.Add(clPayment);
            }

            DBDataHelper.CloseDR(moCommand, oDr);
            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clList;
        }

        /// <summary>
        /// Reads a payment from the reader
        /// </summary>
        /// <param name="oDr">The reader</param>
        /// <returns>The payment</returns>
        protected Payment PaymentRead(OleDbDataReader oDr)
        {
            Payment oPayment = new Payment();
            oPayment.gPaymentID = new Guid(oDr["PaymentID"].ToString());
            oPayment.gCompanyID = new Guid(oDr["CompanyID"].ToString());
            // CreateDate passes through text and DateTime.Parse, so it is parsed with the current
            // culture's date format. A null date reads as an empty string and throws
            // FormatException.
            oPayment.dtCreated = DateTime.Parse(oDr["CreateDate"].ToString());
            oPayment.dValue = double.Parse(oDr["PaymentValue"].ToString());
            oPayment.sDescription = oDr["PaymentDesc"].ToString();
            // TryParse leaves iAdditionalNumber at 0 when PaymentAddNums is null (read as an empty
            // string) or is not an integer.
            int.TryParse(oDr["PaymentAddNums"].ToString(),out oPayment.iAdditionalNumber);
            // PaymentType holds the enum's integer code. Casting an integer to an enum never
            // fails, so an unknown code produces a value that matches no named member.
            oPayment.eMethod = (Constants.PaymentMethod)int.Parse(oDr["PaymentType"].ToString());

            return oPayment;
        }

        /// <summary>
        /// Puts the payment into the db
        /// </summary>
        /// <param name="oPayment">The payment</param>
        /// <param name="gModUserID">The user modifying</param>
        /// <returns>Success</returns>
        protected bool PaymentPut(Payment oPayment, Guid gModUserID)
        {
            StringBuilder sSQL = new StringBuilder();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            bool flgSuccess = false;
            int iRowsAffected;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Shared values come first, in the placeholder order used by both statements. The
            // branch below appends the ID for an update, or the creation fields and the company
            // for an insert.
            oParms.Add(DBDataHelper.CreateParm("@PAYMENTVALUE", oPayment.dValue));
            oParms.Add(DBDataHelper.CreateParm("@PAYMENTTYPE", oPayment.eMethod));
            oParms.Add(DBDataHelper.CreateParm("@PAYMENTDESC", oPayment.sDescription));
            oParms.Add(DBDataHelper.CreateParm("@PAYMENTADDNUM", oPayment.iAdditionalNumber));
            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));

            // Guid.Empty selects an insert. AttendeeGroupPaymentsPut sets gCompanyID just before
            // calling this, so new rows are filed under the owning company. The generated
            // PaymentID is not read back into oPayment.
            if (oPayment.gPaymentID != Guid.Empty)
            {

                sSQL.Append("Update PAYMENT set ");
                sSQL.Append(" PaymentValue=@PAYMENTVALUE, ");
                sSQL.Append(" PaymentType=@PAYMENTTYPE, ");
                sSQL.Append(" PaymentDesc=@PAYMENTDESC, ");
                sSQL.Append(" PaymentAddNums=@PAYMENTADDNUM, ");
                sSQL.Append(" ModifyDate=@MODDATE, ");
                sSQL.Append(" ModifyBy=@MODUSER ");
                sSQL.Append(" where PAYMENTID=@PAYMENTID ");
                oParms.Add(DBDataHelper.CreateParm("@PAYMENTID", oPayment.gPaymentID));
            }
            else
            {
                sSQL.Append(" Insert into PAYMENT ( ");
                sSQL.Append(" PaymentValue, PaymentType, PaymentDesc, PaymentAddNums, ModifyDate,");
                sSQL.Append(" ModifyBy, CreateDate, CreatedBy, CompanyID ) ");
                sSQL.Append(" Values (@PAYMENTVALUE, @PAYMENTTYPE, @PAYMENTDESC, @PAYMENTADDNUM, ");
                sSQL.Append(" @MODDATE, @MODUSER, ");
                sSQL.Append(" @CREATEDATE, @CREATEUSER, @COMPANYID)");
                oParms.Add(DBDataHelper.CreateParm("@CREATEDATE", DateTime.Now));
                oParms.Add(DBDataHelper.CreateParm("@CREATEUSER", gModUserID));
                oParms.Add(DBDataHelper.CreateParm("@COMPANYID", oPayment.gCompanyID));
            }

            iRowsAffected = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
            if (iRowsAffected > 0)
            {
                flgSuccess = true;
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return flgSuccess;
        }

        /// <summary>
        /// Gets a payment from the db
        /// </summary>
        /// <param name="gPaymentID">The id of the payment</param>
        /// <returns>The payment</returns>
        protected Payment PaymentGet(Guid gPaymentID)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            Payment clPayment = null;
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL.Append("Select * from PAYMENT where PAYMENTID=@PAYMENTID");
            oParms.Add(DBDataHelper.CreateParm("@PAYMENTID", gPaymentID));

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            // Returns null when no row has the ID, including when the ID is Guid.Empty.
            // AttendeeGroupPaymentsPut relies on that null to treat a payment as new when building
            // history.
            if (oDr.Read())
            {
                clPayment = PaymentRead(oDr);
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clPayment;
        }

        /// <summary>
        /// Deletes a payment from the db
        /// </summary>
        /// <param name="gPaymentID">The id of the payment</param>
        /// <param name="gModUserID">The id of the user modifying</param>
        protected void PaymentDelete(Guid gPaymentID, Guid gModUserID)
        {
            StringBuilder sSQL;
            List<OleDbParameter> oParms = null;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL = new StringBuilder();
            // Soft delete: the row stays in PAYMENT with its Deleted flag set and audit fields
            // updated. No other table is touched.
            sSQL.Append(" update PAYMENT set ");
            sSQL.Append(" Deleted=true, ");
            sSQL.Append(" ModifyDate=@MODDATE, ");
            sSQL.Append(" ModifyBy=@MODUSER ");
            sSQL.Append(" WHERE ");
            sSQL.Append(" PAYMENTID=@PAYMENTID ");

            oParms = new List<OleDbParameter>();

            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
            oParms.Add(DBDataHelper.CreateParm("@PAYMENTID", gPaymentID));

            DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);
        }

        /// <summary>
        /// Gets a list of Payment ids based on a search
        /// </summary>
        /// <param name="sSearchCriteria">The string to use as the search criteria</param>
        /// <returns>A list of Payment IDs</returns>
        public GuidKeyList PaymentIDsGetFromSearch(string sSearchCriteria)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            GuidKeyList clMPaymentKeyList = new GuidKeyList();
            String sText = string.Empty;
            DateTime dtTime = DateTime.MinValue;
            Constants.PaymentMethod eMethod = Constants.PaymentMethod.invalid;
            List<OleDbParameter> oParms;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // The search text is uppercased once and reused by all three passes. Each pass wraps
            // it in % wildcards, so it matches anywhere inside a field.
            sText = sSearchCriteria.ToUpper();
            sSQL.Append(" Select PaymentID from Payment ");
            sSQL.Append(" WHERE ");
            // Cstr converts the amount and the date to text, so matching runs against their
            // formatted string form; for example "150" matches an amount of 1150.5. Two parameters
            // carry the same pattern because each placeholder needs its own.
            sSQL.Append(" ( Cstr(PaymentValue) LIKE @SEARCH1 OR ");
            sSQL.Append(" Cstr(CreateDate) LIKE @SEARCH2 ) ");
            oParms = new List<OleDbParameter>();
            oParms.Add(DBDataHelper.CreateParm("@SEARCH1", "%" + sText + "%"));
            oParms.Add(DBDataHelper.CreateParm("@SEARCH2", "%" + sText + "%"));
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            while (oDr.Read())
            {
                // The first pass adds IDs without a duplicate check. The later passes check
                // Contains before adding, so each payment ID appears once in the result.
                clMPaymentKeyList.Add(new Guid(oDr["PaymentID"].ToString()));
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            sSQL = new StringBuilder();
            sSQL.Append(" SELECT PaymentID ");
            sSQL.Append(" FROM PAYMENT ");
            // Second pass: every payment whose company name contains the text. The name is
            // compared in upper case through UCASE.
            sSQL.Append(" WHERE (CompanyID IN ");
            sSQL.Append(" (SELECT MASTERINFO_ID ");
            sSQL.Append(" FROM MASTERINFO MASTERINFO ");
            sSQL.Append(" WHERE (UCASE(NAME) Like @SEARCH ))) ");
            oParms = new List<OleDbParameter>();
            oParms.Add(DBDataHelper.CreateParm("@SEARCH", "%" + sText + "%"));
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            while (oDr.Read())
            {
                if(!clMPaymentKeyList.Contains(new Guid(oDr["PaymentID"].ToString())))
                    clMPaymentKeyList.Add(new Guid(oDr["PaymentID"].ToString()));
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            // Third pass: spots a payment method name inside the text by comparing it with each
            // uppercased enum member name. The checks run in order and a later match overwrites an
            // earlier one. "CASH DEPOSIT" ends on PO, because DEPOSIT contains "PO". Money_Order
            // matches only when the text contains MONEY_ORDER with the underscore.
            if (sText.Contains(Constants.PaymentMethod.cash.ToString().ToUpper()))
                eMethod = Constants.PaymentMethod.cash;
            if (sText.Contains(Constants.PaymentMethod.check.ToString().ToUpper()))
                eMethod = Constants.PaymentMethod.check;
            if (sText.Contains(Constants.PaymentMethod.CreditCard.ToString().ToUpper()))
                eMethod = Constants.PaymentMethod.CreditCard;
            if (sText.Contains(Constants.PaymentMethod.DebitCard.ToString().ToUpper()))
                eMethod = Constants.PaymentMethod.DebitCard;
            if (sText.Contains(Constants.PaymentMethod.Money_Order.ToString().ToUpper()))
                eMethod = Constants.PaymentMethod.Money_Order;
            if (sText.Contains(Constants.PaymentMethod.PO.ToString().ToUpper()))
                eMethod = Constants.PaymentMethod.PO;
            if (sText.Contains(Constants.PaymentMethod.Wire.ToString().ToUpper()))
                eMethod = Constants.PaymentMethod.Wire;

            if (eMethod != Constants.PaymentMethod.invalid)
            {
                sSQL = new StringBuilder();
                sSQL.Append(" SELECT PaymentID ");
                sSQL.Append(" FROM PAYMENT ");
                // The method's integer code is written straight into the SQL text, so this query
                // binds no parameters.
                sSQL.Append(" WHERE (PaymentType = " + (int)eMethod + ")");
                oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);

                while (oDr.Read())
                {
                    // Payments already found by the earlier passes are not added again.
                    if (!clMPaymentKeyList.Contains(new Guid(oDr["PaymentID"].ToString())))
                        clMPaymentKeyList.Add(new Guid(oDr["PaymentID"].ToString()));
                }
                DBDataHelper.CloseDR(moCommand, oDr);
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clMPaymentKeyList;
        }
#endregion

        #region Event Methods

        /// <summary>
        /// Gets list of all events
        /// </summary>
        /// <returns>The list of all events</returns>
        public EventList EventListGet(bool flgGetEnrollment)
        {

            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            EventList clList = new EventList();
            Event clEvent;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Only events that are not soft-deleted.
            sSQL.Append("Select * from EVENT WHERE DELETED=0");
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);

            while (oDr.Read())
            {
                clEvent = EventRead(oDr);
                clList.Add(clEvent);
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            // When enrollment is requested, each event costs one more count query, run after the
            // reader is closed. Otherwise iEnrolled keeps its default value.
            if (flgGetEnrollment)
            {
                foreach (Event clE in clList)
                {
                    clE.iEnrolled = EventAttendanceCountGet(clE);
                }
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clList;
        }

        /// <summary>
        /// Reads the event out of the db
        /// </summary>
        /// <param name="oDr">The read to read from</param>
        /// <returns>The event</returns>
        protected Event EventRead(OleDbDataReader oDr)
        {
            // EventMax and EventValue go through int.Parse and double.Parse of the column text, so
            // a null in either column throws FormatException. Description and code simply become
            // empty strings.
            Event oEvent = new Event();
            oEvent.gEventID = new Guid(oDr["EventID"].ToString());
            oEvent.sDescription = oDr["EventDesc"].ToString();
            oEvent.iMax = int.Parse(oDr["EventMax"].ToString());
            oEvent.sEventCode = oDr["EventCode"].ToString();
            oEvent.dValue = double.Parse(oDr["EventValue"].ToString());
            return oEvent;

        }

        /// <summary>
        /// Puts the event into the db
        /// </summary>
        /// <param name="oEvent">The event</param>
        /// <param name="gModUserID">the id of the modifying user</param>
        /// <returns>success</returns>
        protected bool EventPut(Entities.Event oEvent, Guid gModUserID)
        {
            StringBuilder sSQL = new StringBuilder();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            bool flgSuccess = false;
            int iRowsAffected;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Parameters follow the placeholder order shared by both statements. The update
            // appends EVENTID last; the insert appends the two creation fields last.
            oParms.Add(DBDataHelper.CreateParm("@EVENTDESC", oEvent.sDescription, 50));
            oParms.Add(DBDataHelper.CreateParm("@EVENTVALUE", oEvent.dValue));
            oParms.Add(DBDataHelper.CreateParm("@EVENTMAX", oEvent.iMax));
            oParms.Add(DBDataHelper.CreateParm("@EVENTCODE", oEvent.sEventCode, 10));
            oParms.Add(DBDataHelper.CreateParm("@MODIFYDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODIFYBY", gModUserID));

            // Guid.Empty selects an insert. That statement does not supply EventID, and the new ID
            // is not read back into oEvent.
            if (oEvent.gEventID != Guid.Empty)
            {
                // Create some SQL for an update
                sSQL.Append(" Update EVENT set ");
                sSQL.Append(" EventDesc = @EVENTDESC,  ");
                sSQL.Append(" EventValue = @EVENTVALUE, ");
                sSQL.Append(" EventMax = @EVENTMAX,  ");
                sSQL.Append(" EventCode = @EVENTCODE,  ");
                sSQL.Append(" ModifyDate = @MODIFYDATE, ");
                sSQL.Append(" ModifyBy = @MODIFYBY ");
                sSQL.Append(" WHERE EventID= @EVENTID");

                oParms.Add(DBDataHelper.CreateParm("@EVENTID", oEvent.gEventID));

            }
            else
            {
                sSQL.Append(" INSERT INTO EVENT (");
                sSQL.Append(" EventDesc, EventValue, EventMax, EventCode, ");
                sSQL.Append(" ModifyDate, ModifyBy, CreateDate, CreatedBy ");
                sSQL.Append("  ) VALUES (");
                sSQL.Append(" @EVENTDESC, @EVENTVALUE, @EVENTMAX, @EVENTCODE, ");
                sSQL.Append(" @MODIFYDATE, @MODIFYBY, @CREATEDATE, @CREATEUSER)");

                oParms.Add(DBDataHelper.CreateParm("@CREATEDATE", DateTime.Now));
                oParms.Add(DBDataHelper.CreateParm("@CREATEUSER", gModUserID));

            }

            iRowsAffected = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
            if (iRowsAffected > 0)
            {
                flgSuccess = true;
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return flgSuccess;
        }

        /// <summary>
        /// Gets the attendance count for an event
        /// </summary>
        /// <param name="oEvent">The event</param>
        /// <returns>The count</returns>
        public int EventAttendanceCountGet(Entities.Event oEvent)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            int iCount = 0;
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Counts the event's registration rows that are not soft-deleted. PersonID is not made
            // distinct, so two active rows for one person count twice.
            sSQL.Append("Select Count(PersonID) from REGISTEREDEVENTS where EVENTID=@EVENTID and ");
            sSQL.Append(" Deleted=0 ");

            oParms.Add(DBDataHelper.CreateParm("@EVENTID", oEvent.gEventID));
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            if (oDr.Read())
            {
                // The unboxing cast needs the provider to return the count as Int32. If no row is
                // read, the count stays 0.
                iCount = (int)oDr[0];
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return iCount;
        }

        /// <summary>
        /// Gets attendees for event
        /// </summary>
        /// <param name="oEvent">The event</param>
        /// <returns>The attendees</returns>
        public AttendeeList EventAttendeesGet(Entities.Event oEvent)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            AttendeeList clList = new AttendeeList();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            Attendee oAttendee;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL.Append("SELECT  ");
            // DISTINCTROW is Jet syntax that drops rows whose underlying source records are exact
            // duplicates.
            sSQL.Append("		DISTINCTROW PERSON.FirstName,  ");
            sSQL.Append("		PERSON.LastName,  ");
            sSQL.Append("		PERSON.MI,  ");
            sSQL.Append("		PERSON.PersonID,  ");
            sSQL.Append("		MASTERINFO.NAME ");
            sSQL.Append("FROM  ");
            // The inner joins drop registrations whose person or company row cannot be found. The
            // company's NAME becomes each attendee's group name.
            sSQL.Append("		MASTERINFO INNER JOIN (REGISTEREDEVENTS  ");
            sSQL.Append("		INNER JOIN PERSON ON REGISTEREDEVENTS.PersonID = PERSON.PersonID) ");
            sSQL.Append("		ON MASTERINFO.MASTERINFO_ID = PERSON.CompanyID ");
            sSQL.Append("WHERE  ");
            sSQL.Append("		(((REGISTEREDEVENTS.Deleted)=0) AND  ");
            sSQL.Append("		((REGISTEREDEVENTS.EventID)=@EVENTID)); ");

            oParms.Add(DBDataHelper.CreateParm("@EVENTID", oEvent.gEventID));

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            while (oDr.Read())
            {
                oAttendee = new Attendee();
                oAttendee.oName = new Name();
                // The direct Guid cast requires PersonID to come back as a GUID value. Other
                // readers in this class parse the ID from text instead.
                oAttendee.gPersonID = (Guid)oDr["PersonID"];
                oAttendee.oName.sFirstName = oDr["FirstName"].ToString();
                oAttendee.oName.sLastName = oDr["LastName"].ToString();
                oAttendee.oName.sMI = oDr["MI"].ToString();
                oAttendee.sGroupName = oDr["NAME"].ToString();
                clList.Add(oAttendee);
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clList;
        }

        /// <summary>
        /// Returns a list of attendee person ids from a search
        /// </summary>
        /// <param name="sSearchstring">The search string</param>
        /// <returns>thelist of person ids</returns>
        public PersonKeyList EventAttendeeIDListFromSearch(Event oEvent, string sSearchstring)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            PersonKeyList clList = new PersonKeyList();
            string sText = string.Empty;
            Guid gKey = Guid.Empty;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // The search is uppercased to match the UCASE calls in the query, so matching ignores
            // case.
            sText = sSearchstring.ToUpper();

            sSQL.Append("SELECT  ");
            sSQL.Append("		PERSON.PersonID, PERSON.FirstName ");
            sSQL.Append("FROM  ");
            sSQL.Append("		MASTERINFO INNER JOIN (REGISTEREDEVENTS  ");
            sSQL.Append("		INNER JOIN PERSON ON REGISTEREDEVENTS.PersonID = PERSON.PersonID) ");
            sSQL.Append("		ON MASTERINFO.MASTERINFO_ID = PERSON.CompanyID ");
            sSQL.Append("WHERE  ");
            sSQL.Append("		(((REGISTEREDEVENTS.Deleted)=0) AND  ");
            sSQL.Append("		((REGISTEREDEVENTS.EventID)=@EVENTID)) AND (");
            // The text is matched as a substring against first name, last name, middle initial and
            // company name, all uppercased, within the event's active registrations. Four separate
            // parameters carry the single pattern, one per placeholder.
            sSQL.Append("     (UCASE(PERSON.FirstName) LIKE @SEARCH1 OR ");
            sSQL.Append("     UCASE(PERSON.LastName) LIKE @SEARCH2 OR ");
            sSQL.Append("     UCASE(PERSON.MI) LIKE @SEARCH3 OR ");
            sSQL.Append("     UCASE(MASTERINFO.NAME) LIKE @SEARCH4));");

            oParms.Add(DBDataHelper.CreateParm("@EVENTID", oEvent.gEventID));
            oParms.Add(DBDataHelper.CreateParm("@SEARCH1", "%" + sText + "%"));
            oParms.Add(DBDataHelper.CreateParm("@SEARCH2", "%" + sText + "%"));
            oParms.Add(DBDataHelper.CreateParm("@SEARCH3", "%" + sText + "%"));
            oParms.Add(DBDataHelper.CreateParm("@SEARCH4", "%" + sText + "%"));

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);
            while (oDr.Read())
            {
                gKey = (Guid)oDr["PersonID"];
                // A person reached through several matching rows is added only once.
                if (!clList.Contains(gKey))
                    clList.Add(gKey);
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clList;
        }

        /// <summary>
        /// Gets an event
        /// </summary>
        /// <param name="gEventID">The event id</param>
        /// <returns>the event</returns>
        public Entities.Event EventGet(Guid gEventID)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            Entities.Event oEvent = null;
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL.Append("Select * from EVENT where EVENTID=@EVENTID");

            oParms.Add(DBDataHelper.CreateParm("@EVENTID", gEventID));
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            // Returns null when no row matches. There is no Deleted filter, so soft-deleted events
            // are still returned by ID.
            if (oDr.Read())
            {
                oEvent = EventRead(oDr);
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return oEvent;
        }

        /// <summary>
        /// Deletes an event
        /// </summary>
        /// <param name="gEventID">The event</param>
        /// <param name="gModUserID">The id of the user modifying</param>
        /// <returns>Success</returns>
        public bool EventDelete(Guid gEventID, Guid gModUserID)
        {
            StringBuilder sSQL = new StringBuilder();
            List<OleDbParameter> oParms = new List<OleDbParameter>();

            sSQL = new StringBuilder();
            oParms = new List<OleDbParameter>();

            // The event's registrations are flagged first, then the event itself. The value -1 is
            // how Jet stores true. This method skips the debug logging and always returns true.
            sSQL.Append("update REGISTEREDEVENTS set DELETED=-1, ModifyDate=@MODDATE, ModifyBy=@MODUSER where EVENTID=@EVENTID");
            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
            oParms.Add(DBDataHelper.CreateParm("@EVENTID", gEventID));

            DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);

            sSQL = new StringBuilder();
            oParms = new List<OleDbParameter>();

            sSQL.Append("update EVENT set DELETED=-1, ModifyDate=@MODDATE, ModifyBy=@MODUSER where EVENTID=@EVENTID");
            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
            oParms.Add(DBDataHelper.CreateParm("@EVENTID", gEventID));
 
            DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);

            return true;
        }

        #endregion

        #region Attendee

        /// <summary>
        /// Gets the persons as attendeess
        /// </summary>
        /// <param name="oRate">Attendee Rate</param>
        /// <returns>The persons with this rate</returns>
        public PersonList PersonsPerRateGet(Category oRate)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            PersonList clList = new PersonList();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            Person oAttendee;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL.Append("SELECT  ");
            sSQL.Append("		PERSON.FirstName,  ");
            sSQL.Append("		PERSON.LastName,  ");
            sSQL.Append("		PERSON.MI,  ");
            sSQL.Append("		PERSON.CompanyID ");
            sSQL.Append("FROM  ");
            sSQL.Append("		PERSON ");
            sSQL.Append("WHERE  ");
            // Only people who are not deleted and whose RateID matches. The Person objects built
            // below carry names and company but no PersonID or Title.
            sSQL.Append("		(((PERSON.Deleted)=0) AND  ");
            sSQL.Append("		((PERSON.RateID)=@RATEID)); ");

            oParms.Add(DBDataHelper.CreateParm("@RATEID", oRate.gCategoryID));

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            while (oDr.Read())
            {
                oAttendee = new Person();
                oAttendee.oName = new Name();
                oAttendee.oName.sFirstName = oDr["FirstName"].ToString();
                oAttendee.oName.sLastName = oDr["LastName"].ToString();
                oAttendee.oName.sMI = oDr["MI"].ToString();
                oAttendee.gCompanyID = (Guid)oDr["CompanyID"];
                // Every returned Person shares the same Category instance that was passed in, so
                // changing one person's oRate changes it for all of them.
                oAttendee.oRate = oRate;
                clList.Add(oAttendee);
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clList;
        }

        /// <summary>
        /// Gets a list of attendees based on keys given
        /// </summary>
        /// <param name="oAttendeeKeyList">The list of keys</param>
        /// <returns>A list of attendees</returns>
        public AttendeeList AttendeesGet(List<Guid> oAttendeeKeyList)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            AttendeeList clList;
            Attendee clAttendee = null;
            DateTime dtTime = DateTime.MinValue;
            Hashtable oAttendeeKeys;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // The requested IDs are put in a Hashtable for constant-time lookup. Hashtable.Add
            // throws ArgumentException if the list holds the same Guid twice.
            oAttendeeKeys = new Hashtable();
            foreach (Guid gTemp in oAttendeeKeyList)
            {
                oAttendeeKeys.Add(gTemp, gTemp);
            }

            sSQL.Append("SELECT ");
            sSQL.Append("       PERSON.PERSONID, ");
            sSQL.Append("       PERSON.FirstName, ");
            sSQL.Append("       PERSON.MI, ");
            sSQL.Append("       PERSON.LastName, ");
            sSQL.Append("       PERSON.Title, ");
            sSQL.Append("       MASTERINFO.NAME, ");
            sSQL.Append("       MASTERINFO.CITY, ");
            sSQL.Append("       MASTERINFO.STATE, ");
            sSQL.Append("       MASTERINFO.POSTALCD, ");
            sSQL.Append("       RATEINFO.Rate_Desc ");
            sSQL.Append("FROM ");
            // The RIGHT JOIN keeps people whose RateID matches no category. For them Rate_Desc is
            // null and reads as an empty string.
            sSQL.Append("       RATEINFO RIGHT JOIN ");
            sSQL.Append("       (PERSON INNER JOIN MASTERINFO ");
            sSQL.Append("       ON PERSON.CompanyID = MASTERINFO.MASTERINFO_ID) ");
            sSQL.Append("       ON RATEINFO.Rate_ID = PERSON.RateID ");

            // The query has no WHERE clause, so every person joined to a company is read and the
            // ID filter is applied in memory below. Its cost grows with the whole PERSON table,
            // not with the length of the key list.
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);
            clList = new AttendeeList();

            while (oDr.Read())
            {
                clAttendee = new Attendee();
                // The direct cast requires PERSONID to come back as a GUID value.
                clAttendee.gPersonID = (Guid)oDr["PERSONID"];
                clAttendee.oName.sFirstName = oDr["FirstName"].ToString();
                clAttendee.oName.sMI = oDr["MI"].ToString();
                clAttendee.oName.sLastName = oDr["LastName"].ToString();
                clAttendee.sGroupName = oDr["NAME"].ToString();
                clAttendee.sAttendeeRate = oDr["Rate_Desc"].ToString();
                clAttendee.oAddress.sCity = oDr["CITY"].ToString();
                clAttendee.oAddress.sState = oDr["STATE"].ToString();
                clAttendee.oAddress.sZipcode = oDr["POSTALCD"].ToString();
                // Rows are kept only when their PersonID was requested. The result follows the
                // query's row order, not the order of oAttendeeKeyList.
                if (oAttendeeKeys.Contains(clAttendee.gPersonID))
                    clList.Add(clAttendee);
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clList;
        }

        /// <summary>
        /// Gets a list of attendees
        /// </summary>
        /// <param name="sFromText">From name</param>
        /// <param name="sToText">To name</param>
        /// <param name="flgFilterAttendee">Filter by attendee</param>
        /// <param name="flgFilterGroup">filter by groups</param>
        /// <returns>the list of attendees</returns>
        public AttendeeList AttendeeGet(string sFromText,
                                       string sToText,
                                       bool flgFilterAttendee,
                                       bool flgFilterGroup)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            AttendeeList clList;
            Attendee clAttendee = null;
            bool flgDeleted = false;
            DateTime dtTime = DateTime.MinValue;
            List<OleDbParameter> oParms = null;


            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL.Append("SELECT ");
            sSQL.Append("       PERSON.FirstName, ");
            sSQL.Append("       PERSON.MI, ");
            sSQL.Append("       PERSON.LastName, ");
            sSQL.Append("       PERSON.DELETED, ");
            sSQL.Append("       PERSON.FirstName, ");
            sSQL.Append("       MASTERINFO.NAME, ");
            sSQL.Append("       MASTERINFO.ADDRESSLINE1, ");
            sSQL.Append("       MASTERINFO.CITY, ");
            sSQL.Append("       MASTERINFO.STATE, ");
            sSQL.Append("       MASTERINFO.POSTALCD, ");
            sSQL.Append("       RATEINFO.Rate_Desc, ");
            sSQL.Append("       RATEINFO.Rate_Value ");
            sSQL.Append("FROM ");
            // The inner joins drop people who have no matching category or company.
            sSQL.Append("       RATEINFO INNER JOIN ");
            sSQL.Append("       (PERSON INNER JOIN MASTERINFO ");
            sSQL.Append("       ON PERSON.CompanyID = MASTERINFO.MASTERINFO_ID) ");
            sSQL.Append("       ON RATEINFO.Rate_ID = PERSON.RateID ");

            // Choice of filter: the name range wins when flgFilterAttendee is set. The
            // company-name range applies only when flgFilterGroup is set and flgFilterAttendee is
            // not. Either filter needs both bounds non-empty. With flgFilterAttendee true and an
            // empty bound, no filter is applied at all, even if flgFilterGroup is set.
            if (flgFilterAttendee && sFromText.Length > 0 && sToText.Length > 0)
            {
                // The compared value is "First MI Last" joined with spaces, and Between includes
                // both ends but compares whole strings. With From "A" and To "C", "Bob Q Smith" is
                // included but "Carl J Doe" is not, because it sorts after "C". In Jet, + yields
                // Null if any part is Null, and such a row fails the range.
                sSQL.Append("WHERE PERSON.FirstName + ' ' + PERSON.MI + ' ' + PERSON.LastName Between @FROMTEXT and @TOTEXT ");
                oParms = new List<OleDbParameter>();
                oParms.Add(DBDataHelper.CreateParm("@FROMTEXT", sFromText));
                oParms.Add(DBDataHelper.CreateParm("@TOTEXT", sToText));
            }
            else if (flgFilterGroup && !flgFilterAttendee && sFromText.Length > 0 && sToText.Length > 0)
            {
                sSQL.Append("WHERE MASTERINFO.NAME Between @FROMTEXT and @TOTEXT ");
                oParms = new List<OleDbParameter>();
                oParms.Add(DBDataHelper.CreateParm("@FROMTEXT", sFromText));
                oParms.Add(DBDataHelper.CreateParm("@TOTEXT", sToText));
            }
            sSQL.Append(";");
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);
            clList = new AttendeeList();


            while (oDr.Read())
            {
                clAttendee = new Attendee();
                clAttendee.oName.sFirstName = oDr["FirstName"].ToString();
                clAttendee.oName.sMI = oDr["MI"].ToString();
                clAttendee.oName.sLastName = oDr["LastName"].ToString();
                clAttendee.sGroupName = oDr["NAME"].ToString();
                clAttendee.oAddress.sAddressLine1 = oDr["ADDRESSLINE1"].ToString();
                clAttendee.oAddress.sCity = oDr["CITY"].ToString();
                clAttendee.oAddress.sState = oDr["STATE"].ToString();
                clAttendee.oAddress.sZipcode = oDr["POSTALCD"].ToString();
                clAttendee.sAttendeeRate = oDr["Rate_Desc"].ToString();
                // Rate_Value goes through double.Parse of its text, so a null value throws
                // FormatException.
                clAttendee.dAttendeePrice = double.Parse(oDr["Rate_Value"].ToString());
                // Deleted people are removed here, in memory, not in the SQL. The cast needs
                // Deleted to come back as a boolean.
                flgDeleted = (bool)oDr["Deleted"];
                if (!flgDeleted)
                    clList.Add(clAttendee);
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clList;
        }

        /// <summary>
        /// Gets the event info for each attendee
        /// </summary>
        /// <param name="oEvent">The event, or null for all events</param>
        /// <returns>The event info</returns>
        public AttendeeList AttendeeEventGet(Event oEvent)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            AttendeeList clList;
            Attendee clAttendee = null;
            bool flgDeleted = false;
            DateTime dtTime = DateTime.MinValue;
            List<OleDbParameter> oParms = null;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Produces one row per active registration, so a person in three events yields three
            // attendees, each with its own sEventName.
            sSQL.Append(" SELECT ");
            sSQL.Append("       EVENT.EventDesc, ");
            sSQL.Append("       PERSON.FirstName, ");
            sSQL.Append("       PERSON.MI, ");
            sSQL.Append("       PERSON.LastName, ");
            sSQL.Append("       PERSON.Deleted, ");
            sSQL.Append("       MASTERINFO.NAME ");
            sSQL.Append("FROM ");
            sSQL.Append("       ((PERSON INNER JOIN MASTERINFO ");
            sSQL.Append("       ON PERSON.CompanyID = MASTERINFO.MASTERINFO_ID) ");
            sSQL.Append("       INNER JOIN REGISTEREDEVENTS ON PERSON.PersonID = ");
            sSQL.Append("       REGISTEREDEVENTS.PersonID) INNER JOIN EVENT ON ");
            sSQL.Append("       REGISTEREDEVENTS.EventID = EVENT.EventID ");
            sSQL.Append("   WHERE REGISTEREDEVENTS.Deleted=False ");
            // A null oEvent leaves the event filter off and returns registrations for every event.
            if (oEvent != null)
            {
                sSQL.Append("   AND EVENT.EventID = @EVENTID ");
                oParms = new List<OleDbParameter>();
                oParms.Add(DBDataHelper.CreateParm("@EVENTID", oEvent.gEventID));
            } 
            
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);
            clList = new AttendeeList();


            while (oDr.Read())
            {
                clAttendee = new Attendee();
                clAttendee.oName.sFirstName = oDr["FirstName"].ToString();
                clAttendee.oName.sMI = oDr["MI"].ToString();
                clAttendee.oName.sLastName = oDr["LastName"].ToString();
                clAttendee.sGroupName = oDr["NAME"].ToString();
                clAttendee.sEventName = oDr["EventDesc"].ToString();
                flgDeleted = (bool)oDr["Deleted"];
                // Soft-deleted people are dropped in memory, the same way AttendeeGet does.
                if (!flgDeleted)
                    clList.Add(clAttendee);
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clList;
        }

        /// <summary>
        /// Lists active registrations with the company's full address and the event's price. The
        /// list can be limited to companies whose name lies between sFromText and sToText, both
        /// ends included; both bounds must be non-empty for that filter to apply.
        /// </summary>
        public AttendeeList AttendeeGroupEventGet(string sFromText, string sToText)
        {
            StringBuilder sSQL;
            OleDbDataReader oDr;
            AttendeeList clList;
            Attendee clAttendee = null;
            DateTime dtTime = DateTime.MinValue;
            List<OleDbParameter> oParms = null;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL = new StringBuilder();

            sSQL.Append("SELECT ");
            sSQL.Append("     EVENT.EventDesc, ");
            sSQL.Append("     PERSON.FirstName, ");
            sSQL.Append("     PERSON.MI, ");
            sSQL.Append("     PERSON.LastName, ");
            sSQL.Append("     MASTERINFO.NAME, ");
            sSQL.Append("     EVENT.EventValue, ");
            sSQL.Append("     MASTERINFO.ADDRESSLINE1, ");
            sSQL.Append("     MASTERINFO.ADDRESSLINE2, ");
            sSQL.Append("     MASTERINFO.CITY, ");
            sSQL.Append("     MASTERINFO.STATE, ");
            sSQL.Append("     MASTERINFO.POSTALCD ");
            sSQL.Append("FROM ");
            sSQL.Append("     ((PERSON INNER JOIN MASTERINFO ON ");
            sSQL.Append("     PERSON.CompanyID = MASTERINFO.MASTERINFO_ID) INNER JOIN ");
            sSQL.Append("     REGISTEREDEVENTS ON PERSON.PersonID = REGISTEREDEVENTS.PersonID) ");
            sSQL.Append("     INNER JOIN EVENT ON REGISTEREDEVENTS.EventID = EVENT.EventID ");
            sSQL.Append("WHERE ");
            sSQL.Append("     (((REGISTEREDEVENTS.Deleted)=False)) ");

            if (sFromText.Length > 0 && sToText.Length > 0)
            {
                sSQL.Append(" AND MASTERINFO.NAME between @FROMTEXT and @TOTEXT ");
                oParms = new List<OleDbParameter>();
                oParms.Add(DBDataHelper.CreateParm("@FROMTEXT", sFromText));
                oParms.Add(DBDataHelper.CreateParm("@TOTEXT", sToText));
            }
            sSQL.Append("     ; ");

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);
            clList = new AttendeeList();

            while (oDr.Read())
            {
                clAttendee = new Attendee();
                clAttendee.oName.sFirstName = oDr["FirstName"].ToString();
                clAttendee.oName.sMI = oDr["MI"].ToString();
                clAttendee.oName.sLastName = oDr["LastName"].ToString();
                clAttendee.sGroupName = oDr["NAME"].ToString();
                clAttendee.sEventName = oDr["EventDesc"].ToString();
                clAttendee.oAddress.sAddressLine1 = oDr["ADDRESSLINE1"].ToString();
                clAttendee.oAddress.sAddressLine2 = oDr["ADDRESSLINE2"].ToString();
                clAttendee.oAddress.sCity = oDr["CITY"].ToString();
                clAttendee.oAddress.sState = oDr["STATE"].ToString();
                clAttendee.oAddress.sZipcode = oDr["POSTALCD"].ToString();
                // TryParse leaves dEventPrice at 0 when EventValue is null or does not parse.
                double.TryParse(oDr["EventValue"].ToString(), out clAttendee.dEventPrice);
                clList.Add(clAttendee);
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clList;
        }
#endregion
        #region Category Methods

        /// <summary>
        /// Gets a list of all rates
        /// </summary>
        /// <returns>The list of rates</returns>
        public CategoryList CategoryListGet(bool flgGetEnrollment)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            CategoryList clList = new CategoryList();
            Category clRate;
            DateTime dtTime = DateTime.MinValue;
            Hashtable oTable;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Only categories that are not soft-deleted.
            sSQL.Append("Select Rate_ID, Rate_Desc, Rate_Value, Rate_Type ");
            sSQL.Append(" from RATEINFO WHERE Deleted=0");
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);

            while (oDr.Read())
            {
                clRate = CategoryRead(oDr);
                clList.Add(clRate);
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            if (flgGetEnrollment)
            {
                oTable = new Hashtable();
                sSQL = new StringBuilder();
                // Counts PERSON rows per RateID over the whole table, including soft-deleted
                // people, in a single grouped query rather than one query per category.
                sSQL.Append("SELECT PERSON.RateID, Count(PERSON.RateID) ");
                sSQL.Append("AS CountOfRateID FROM PERSON ");
                sSQL.Append("GROUP BY PERSON.RateID; ");
                oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);

                while (oDr.Read())
                {
                    // The keys are the raw reader values. The lookup below uses a Guid, so it
                    // finds them only when RateID comes back as a GUID value. GROUP BY returns
                    // each RateID once, so Add does not meet a duplicate key.
                    oTable.Add(oDr["RateID"], oDr["CountOfRateID"]);
                }

                DBDataHelper.CloseDR(moCommand, oDr);

                foreach (Category clRateTemp in clList)
                {
                    if(oTable.ContainsKey(clRateTemp.gCategoryID))
                    {
                        // The unboxing cast needs the count as Int32. Categories with no people
                        // keep their default iEnrolled.
                        clRateTemp.iEnrolled = (int)oTable[clRateTemp.gCategoryID];
                    }
                }
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clList;
        }

        /// <summary>
        /// Gets the rate by ID
        /// </summary>
        /// <param name="gKey">The id of the rate</param>
        /// <returns>the rate</returns>
        public Category CategoryGet(Guid gKey)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            // Starts from a blank Category and returns it when no row matches, so callers always
            // receive an object, never null.
            Category clRate = new Category();
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL.Append(" Select Rate_ID, Rate_Desc, Rate_Value, Rate_Type ");
            // The ID is written into the SQL as a quoted string instead of a parameter.
            // Guid.ToString gives the 36-character hyphenated form of hex digits.
            sSQL.Append(" from RATEINFO where Rate_ID='");
            sSQL.Append(gKey.ToString() + "'");

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);

            if (oDr.Read())
            {
                clRate = CategoryRead(oDr);
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clRate;
        }

        /// <summary>
        /// Puts a rate into the db
        /// </summary>
        /// <param name="oRate">The rate</param>
        /// <param name="gModUserID">the id of the suer to do the modifying</param>
        /// <returns>Success</returns>
        public bool CategoryPut(Category oRate, Guid gModUserID)
        {
            StringBuilder sSQL = new StringBuilder();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            bool flgSuccess = false;
            int iRowsAffected;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Parameters follow the placeholder order of both statements. Each branch then appends
            // either the ID or the two creation fields.
            oParms.Add(DBDataHelper.CreateParm("@RATEDESC", oRate.sCategoryDescription, 50));
            oParms.Add(DBDataHelper.CreateParm("@RATEVALUE", oRate.dValue));
            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));

            // Guid.Empty selects an insert. The generated Rate_ID is not read back into oRate, so
            // a saved new category still holds Guid.Empty in memory.
            if (oRate.gCategoryID != Guid.Empty)
            {
                // Create some SQL for an update
                sSQL.Append("Update RATEINFO set ");
                sSQL.Append(" Rate_Desc=@RATEDESC, ");
                sSQL.Append(" Rate_Value=@RATEVALUE, ");
                sSQL.Append(" ModifyDate=@MODDATE, ");
                sSQL.Append(" ModifiedBy=@MODUSER ");
                sSQL.Append(" where Rate_ID=@RATEID ");
                oParms.Add(DBDataHelper.CreateParm("RATEID", oRate.gCategoryID));
            }
            else
            {
                sSQL.Append(" Insert into RATEINFO (Rate_Desc, Rate_Value, ");
                sSQL.Append(" ModifyDate, ModifiedBy, CreateDate, CreatedBy ) ");
                sSQL.Append(" Values (@RATEDESC,@RATEVALUE, @MODDATE, @MODUSER, ");
                sSQL.Append(" @CREATEDATE, @CREATEUSER) ");
                oParms.Add(DBDataHelper.CreateParm("@CREATEDATE", DateTime.Now));
                oParms.Add(DBDataHelper.CreateParm("@CREATEUSER", gModUserID));
            }

            iRowsAffected = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
            if (iRowsAffected > 0)
            {
                flgSuccess = true;
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return flgSuccess;
        }

        /// <summary>
        /// Deletes a rate from the db
        /// </summary>
        /// <param name="gRateID">The id of the rate</param>
        /// <param name="gModUserID">The id tof the user modiffying</param>
        /// <returns>Success</returns>
        public bool CategoryDelete(Guid gRateID, Guid gModUserID)
        {
            StringBuilder sSQL = new StringBuilder();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            bool flgSuccess = false;
            int iRowsAffected;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // People on this rate are soft-deleted first, then the category itself. The people
            // update's row count is overwritten, so the result reflects only the RATEINFO update.
            // Registrations of those people are left as they were.
            sSQL.Append(" Update PERSON set ");
            sSQL.Append(" Deleted=-1, ModifyDate=@MODDATE, ModifiedBy=@MODUSER ");
            sSQL.Append(" where RateID=@RATEID ");

            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
            oParms.Add(DBDataHelper.CreateParm("@RATEID", gRateID));

            iRowsAffected = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);

            sSQL = new StringBuilder();
            oParms = new List<OleDbParameter>();

            // Create some SQL for an update
            sSQL.Append(" Update RATEINFO set ");
            sSQL.Append(" Deleted=-1, ModifyDate=@MODDATE, ModifiedBy=@MODUSER ");
            sSQL.Append(" where Rate_ID=@RATEID ");
            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
            oParms.Add(DBDataHelper.CreateParm("RATEID", gRateID));
     
            iRowsAffected = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
            if (iRowsAffected > 0)
            {
                flgSuccess = true;
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return flgSuccess;
        }

        /// <summary>
        /// Reads a rate out of the db
        /// </summary>
        /// <param name="oDr">The datareader</param>
        /// <returns>The rate</returns>
        protected Category CategoryRead(OleDbDataReader oDr)
        {
            // The column names here are upper case while the queries select Rate_ID and the like.
            // The reader's name lookup falls back to a case-insensitive match, so both spellings
            // resolve. Rate_Value goes through double.Parse, so a null value throws
            // FormatException.
            Category clRate = new Category();
            clRate.gCategoryID = new Guid(oDr["RATE_ID"].ToString());
            clRate.sCategoryDescription = oDr["RATE_DESC"].ToString();
            clRate.dValue = double.Parse(oDr["RATE_VALUE"].ToString());
            return clRate;
        }
        #endregion

        #region Register Events

        /// <summary>
        /// Puts the Registered Events into the db
        /// </summary>
        /// <param name="oRegEvents">The Registered Events class</param>
        /// <param name="gModUserID">The guid of the user doing the modifying</param>
        /// <returns>Success</returns>
        public bool RegisterEventsPut(RegisteredEvents oRegEvents, Guid gModUserID)
        {
            StringBuilder sSQL = new StringBuilder();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            bool flgInsertNew = false;
            OleDbDataReader oDr;
            EventList oAdded = null;
            EventList oDeleted = null;
            RegisteredEvents oOldRegEvents = null;
            List<string> oEventIDs = null;
            DateTime dtTime = DateTime.MinValue;
            bool flgAdded;
            bool flgDeleted;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // The trace message reads the person's full name, so oRegEvents.oPerson and its Name
            // must already be set.
            Trace.WriteLine("Adding registered events for " + oRegEvents.oPerson.oName.FullName());

            // Counts every registration row for the person, deleted or not. Zero rows means the
            // person has never been registered, so every event can simply be inserted without
            // comparing against earlier rows.
            sSQL.Append("Select Count(*) from REGISTEREDEVENTS where PERSONID=@PERSONID");
            oParms.Add(DBDataHelper.CreateParm("@PERSONID", oRegEvents.oPerson.gPersonID));

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);
            oDr.Read();
            // The unboxing cast needs Count(*) to come back as Int32.
            if ((int)oDr[0] == 0)
            {
                flgInsertNew = true;
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            // First-time path: one insert per event in the collection. An event listed twice in
            // oRegEvents gets two rows.
            if (flgInsertNew)
            {
                foreach (Event oEvent in oRegEvents)
                {
                    oParms = new List<OleDbParameter>();
                    sSQL = new StringBuilder();
                    sSQL.Append("insert into REGISTEREDEVENTS (");
                    sSQL.Append("PersonID, EventID,");
                    sSQL.Append("CreateDate,CreatedBy, ModifyDate, ModifyBy");
                    sSQL.Append(") VALUES (");
                    sSQL.Append("@PERSONID,@EVENTID,@CREATEDATE,@CREATEUSER,");
                    sSQL.Append("@MODDATE,@MODUSER)");
                    oParms.Add(DBDataHelper.CreateParm("@PERSONID", oRegEvents.oPerson.gPersonID));
                    oParms.Add(DBDataHelper.CreateParm("@EVENTID", oEvent.gEventID));
                    oParms.Add(DBDataHelper.CreateParm("@CREATEDATE", DateTime.Now));
                    oParms.Add(DBDataHelper.CreateParm("@CREATEUSER", gModUserID));
                    oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
                    oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));

                    DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
                }
            }
            else
            {
                //Align "added" lists
                oAdded = new EventList();       //These are added events
                oDeleted = new EventList();     //These are removed events
                // Worked case: active registrations {A, B}, an earlier deleted row for C, and a
                // new set {B, C, D}. oAdded becomes {C, D}. C matches the deleted row and is
                // revived, D gets a fresh insert, A lands in oDeleted and is flagged, and B is
                // left untouched.
                oEventIDs = new List<string>();
                flgAdded = false;
                flgDeleted = false;
                // oOldRegEvents holds only active registrations, because RegisterEventsGet filters
                // out deleted rows. Loading it also reloads the person deeply.
                oOldRegEvents = RegisterEventsGet(oRegEvents.oPerson.gPersonID);
                // The nested loops find events in the new set whose ID is absent from the active
                // set. The cost is the number of new events times the number of old ones.
                foreach (Event oNewEvent in oRegEvents)
                {
                    flgAdded = true;
                    foreach (Event oOldEvent in oOldRegEvents)
                    {
                        if (oNewEvent.gEventID == oOldEvent.gEventID)
                        {
                            flgAdded = false;
                            break;
                        }
                    }
                    if (flgAdded)
                    {
                        Trace.WriteLine("Adding an added event " + oNewEvent.sDescription);
                        oAdded.Add(oNewEvent);
                    }
                }

                //Compare deleted lists. Check to see if we don't have it marked as delete already
                sSQL = new StringBuilder();
                oParms = new List<OleDbParameter>();
                // Fetches the IDs of this person's soft-deleted registrations, so that re-adding
                // one of those events revives the old row instead of inserting a second row.
                sSQL.Append("Select EventID from REGISTEREDEVENTS where PERSONID=@PERSONID and");
                sSQL.Append(" Deleted=true ");
                oParms.Add(DBDataHelper.CreateParm("@PERSONID", oRegEvents.oPerson.gPersonID));
                oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

                while (oDr.Read())
                {
                    // The IDs are kept as text and compared with gEventID.ToString(), so both
                    // sides must use the same Guid text format.
                    oEventIDs.Add(oDr[0].ToString());
                }
                DBDataHelper.CloseDR(moCommand, oDr);

                // Walks oAdded from the end so that RemoveAt(i - 1) never shifts an item that has
                // not yet been visited.
                for (int i = oAdded.Count; i > 0; i--)
                {
                    Event oEvent = oAdded[i - 1];

                    foreach (string sEventID in oEventIDs)
                    {
                        if (oEvent.gEventID.ToString() == sEventID)
                        {
                            sSQL = new StringBuilder();
                            oParms = new List<OleDbParameter>();
                            // Revives every row for this event and person, then removes the event
                            // from oAdded so it is not inserted as well.
                            sSQL.Append(" update REGISTEREDEVENTS set ");
                            sSQL.Append(" Deleted=false, ");
                            sSQL.Append(" ModifyDate=@MODDATE, ");
                            sSQL.Append(" ModifyBy=@MODUSER ");
                            sSQL.Append(" WHERE EVENTID=@EVENTID AND ");
                            sSQL.Append(" PERSONID=@PERSONID");

                            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
                            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
                            oParms.Add(DBDataHelper.CreateParm("@EVENTID", oEvent.gEventID));
                            oParms.Add(DBDataHelper.CreateParm("@PERSONID", oRegEvents.oPerson.gPersonID));

                            DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);

                            Trace.WriteLine("Undeleting event " + oEvent.sDescription + " from db");
                            oAdded.RemoveAt(i - 1);
                            break;
                        }
                    }
                }

                // Events that were active before but are absent from the new set are collected for
                // soft deletion.
                foreach (Event oOldEvent in oOldRegEvents)
                {
                    flgDeleted = true;
                    foreach (Event oNewEvent in oRegEvents)
                    {
                        if (oNewEvent.gEventID == oOldEvent.gEventID)
                        {
                            flgDeleted = false;
                            break;
                        }
                    }
                    if (flgDeleted)
                    {
                        Trace.WriteLine("Adding a deleted item" + oOldEvent.sDescription);
                        oDeleted.Add(oOldEvent);
                    }
                }

                Trace.WriteLine("Looking at added events");
                // The events still left in oAdded have no row at all and each gets a fresh insert.
                if (oAdded.Count > 0)
                {
                    foreach (Event oEvent in oAdded)
                    {
                        Trace.WriteLine("Adding new event " + oEvent.sDescription + " to db");
                        oParms = new List<OleDbParameter>();
                        sSQL = new StringBuilder();
                        sSQL.Append("insert into REGISTEREDEVENTS (");
                        sSQL.Append("PersonID, EventID,");
                        sSQL.Append("CreateDate,CreatedBy, ModifyDate, ModifyBy");
                        sSQL.Append(") VALUES (");
                        sSQL.Append("@PERSONID,@EVENTID,@CREATEDATE,@CREATEUSER,");
                        sSQL.Append("@MODDATE,@MODUSER)");
                        oParms.Add(DBDataHelper.CreateParm("@PERSONID", oRegEvents.oPerson.gPersonID));
                        oParms.Add(DBDataHelper.CreateParm("@EVENTID", oEvent.gEventID));
                        oParms.Add(DBDataHelper.CreateParm("@CREATEDATE", DateTime.Now));
                        oParms.Add(DBDataHelper.CreateParm("@CREATEUSER", gModUserID));
                        oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
                        oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));

                        DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
                    }
                }

                Trace.WriteLine("Looking at deleted events");
                if (oDeleted.Count > 0)
                {
                    foreach (Event oEvent in oDeleted)
                    {
                        Trace.WriteLine("Marking event " + oEvent.sDescription + " as deleted in db");
                        sSQL = new StringBuilder();
                        sSQL.Append(" update REGISTEREDEVENTS set ");
                        sSQL.Append(" Deleted=true, ");
                        sSQL.Append(" ModifyDate=@MODDATE, ");
                        sSQL.Append(" ModifyBy=@MODUSER ");
                        sSQL.Append(" WHERE EVENTID=@EVENTID AND ");
                        sSQL.Append(" PERSONID=@PERSONID AND ");
                        // DELETED=false limits the update to active rows, so rows that are already
                        // deleted keep their earlier audit values.
                        sSQL.Append(" DELETED=false ");
                        oParms = new List<OleDbParameter>();
                        oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
                        oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
                        oParms.Add(DBDataHelper.CreateParm("@EVENTID", oEvent.gEventID));
                        oParms.Add(DBDataHelper.CreateParm("@PERSONID", oRegEvents.oPerson.gPersonID));

                        DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);

                    }
                }
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            // Every path through the method returns true.
            return true;
        }

        /// <summary>
        /// Deletes the Registered Events into the db
        /// </summary>
        /// <param name="oRegEvents">The Registered Events class</param>
        /// <param name="gModUserID">The guid of the user doing the modifying</param>
        /// <returns>Success</returns>
        public bool RegisterEventsDelete(RegisteredEvents oRegEvents, Guid gModUserID)
        {
            StringBuilder sSQL;
            List<OleDbParameter> oParms = null;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL = new StringBuilder();
            oParms = new List<OleDbParameter>();
            // Flags every registration row of the person, including rows already deleted, which
            // receive fresh audit values. Only oPerson.gPersonID is read from oRegEvents; its list
            // of events does not affect the update.
            sSQL.Append(" update REGISTEREDEVENTS set ");
            sSQL.Append(" Deleted=true, ");
            sSQL.Append(" ModifyDate=@MODDATE, ");
            sSQL.Append(" ModifyBy=@MODUSER ");
            sSQL.Append(" WHERE PERSONID=@PERSONID ");
            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
            oParms.Add(DBDataHelper.CreateParm("@PERSONID", oRegEvents.oPerson.gPersonID));

            DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return true;
        }

        /// <summary>
        /// Gets the registered events for a company
        /// </summary>
        /// <param name="gCompanyID">The guid of the company</param>
        /// <returns>The lsit of registered events</returns>
        public RegisteredEntries RegisterEntriesGet(Guid gCompanyID)
        {
            RegisteredEntries oEntryList;
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            ArrayList oPeople = new ArrayList();
            RegisteredEvents oEvents;
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            oEntryList = new RegisteredEntries();

            // Get a list of persons
            sSQL.Append("SELECT REGISTEREDEVENTS.PersonID ");
            // The join with GROUP BY yields each non-deleted person of the company once, provided
            // they have at least one registration row, active or deleted.
            sSQL.Append("FROM REGISTEREDEVENTS, PERSON ");
            sSQL.Append("WHERE REGISTEREDEVENTS.PersonID = PERSON.PersonID ");
            sSQL.Append(" AND (PERSON.CompanyID = @COMPANYID) AND PERSON.Deleted=False");
            sSQL.Append(" GROUP BY REGISTEREDEVENTS.PersonID ");

            oParms.Add(DBDataHelper.CreateParm("@COMPANYID", gCompanyID));
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);
            while (oDr.Read())
            {
                oPeople.Add(new Guid(oDr["PersonID"].ToString()));
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            // Get a list of Events for each person
            foreach (Guid gPersonID in oPeople)
            {
                // Each person costs a full RegisterEventsGet, which in turn loads the person and
                // then each event with separate queries.
                oEvents = RegisterEventsGet(gPersonID);
                // People whose registrations are all deleted come back with an empty list and are
                // left out here.
                if (oEvents.Count > 0)
                    oEntryList.Add(oEvents);
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return oEntryList;
        }

        /// <summary>
        /// Returns the registered events for a person
        /// </summary>
        /// <param name="gPersonID">The guid for the person</param>
        /// <returns>The registeredevents class</returns>
        public RegisteredEvents RegisterEventsGet(Guid gPersonID)
        {
            StringBuilder sSQL = new StringBuilder();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            ArrayList oEventIDs = new ArrayList();
            RegisteredEvents oRegEvents;
            Event oEvent;
            OleDbDataReader oDr;
            DateTime dtTime = DateTime.MinValue;

            oRegEvents = new RegisteredEvents();

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Create some SQL to get a person's registered events
            sSQL.Append(" Select EventID from REGISTEREDEVENTS where PERSONID=@PERSONID AND ");
            // Active registrations only.
            sSQL.Append(" DELETED=false ");
            oParms.Add(DBDataHelper.CreateParm("@PERSONID", gPersonID));
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            while (oDr.Read())
            {
                oEventIDs.Add(new Guid(oDr["EventID"].ToString()));
            }
            // The IDs are gathered and the reader closed before any person or event is loaded,
            // because those loads reuse the same connection and command.
            DBDataHelper.CloseDR(moCommand, oDr);

            // Put together a list
            oRegEvents.oPerson = PersonGet(gPersonID);
            // The person is attached even when there are no events, so the result carries oPerson
            // in both cases. EventGet returns null for an ID with no EVENT row, and that null is
            // added to the list as it is.
            foreach (Guid gEventID in oEventIDs)
            {
                oEvent = EventGet(gEventID);
                oRegEvents.Add(oEvent);
            }

            oParms = null;
            oEventIDs = null;

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return oRegEvents;
        }

        /// <summary>
        /// Gets a list of people and Lsit of groups for a given event
        /// </summary>
        /// <param name="gEventID">The event id</param>
        /// <param name="oPersonList">The list of persons</param>
        /// <param name="oCompanyList">The list of groups</param>
        public void EventParticipantGet(Guid gEventID, ref PersonList oPersonList, ref GroupList oCompanyList)
        {
            StringBuilder sSQL = new StringBuilder();
            Person oPerson;
            ArrayList oPeopleKeys = new ArrayList();
            StringCollection sCompanyKeys = new StringCollection();
            OleDbDataReader oDr;
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            Group oGroup;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // The event's active registrations supply the person IDs.
            sSQL.Append(" Select PERSONID from REGISTEREDEVENTS where EventID=@EVENTID AND ");
            sSQL.Append(" DELETED=false ");
            oParms.Add(DBDataHelper.CreateParm("@EVENTID", gEventID));
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            Debug.WriteLine("Getting people guids for lookup");
            while (oDr.Read())
            {
                oPeopleKeys.Add(new Guid(oDr["PERSONID"].ToString()));
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            Debug.WriteLine("Loading each person for the list");
            // People are loaded shallow, without a category lookup. This method only appends, so
            // the caller's lists must already exist; items already in them are kept, and calling
            // twice adds everything again.
            foreach (Guid gPersonID in oPeopleKeys)
            {
                oPerson = PersonGet(gPersonID, false);
                oPersonList.Add(oPerson);
                // Company IDs are kept as strings in a StringCollection so that each company is
                // loaded once. Contains is a linear scan of the collection.
                if (!sCompanyKeys.Contains(oPerson.gCompanyID.ToString()))
                {
                    sCompanyKeys.Add(oPerson.gCompanyID.ToString());
                }
            }

            Debug.WriteLine("Looking up companies");
            foreach (String oKey in sCompanyKeys)
            {
                Guid gKey = new Guid(oKey);
                // Each company is loaded shallow, without people, events or payments.
                oGroup = AttendeeGroupGet(gKey, false);
                oCompanyList.Add(oGroup);
            }

            oParms = null;
            oPeopleKeys = null;
            sCompanyKeys = null;
            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);
        }

        #endregion

        #region Company Methods

        /// <summary>
        /// Gets a list of company id's based on a search
        /// </summary>
        /// <param name="sSearchCriteria">The string to use as the search criteria</param>
        /// <returns>A list of company IDs</returns>
        public GuidKeyList CompanyIDsGetFromSearch(string sSearchCriteria)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            GuidKeyList clCompanyKeyList = new GuidKeyList();
            String sText = string.Empty;
            DateTime dtTime = DateTime.MinValue;
            List<OleDbParameter> oParms;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sText = sSearchCriteria.ToUpper();
            // First pass matches the text against company name, first address line, city, state,
            // postal code and office phone. NAME, ADDRESSLINE1 and CITY are uppercased in the SQL;
            // STATE, POSTALCD and OFFICEPHONE are compared as stored.
            sSQL.Append(" Select MASTERINFO_ID from MASTERINFO ");
            sSQL.Append(" WHERE ");
            sSQL.Append(" (UCASE(NAME) LIKE @SEARCH1 OR ");
            sSQL.Append(" UCASE(ADDRESSLINE1) LIKE @SEARCH2 OR ");
            sSQL.Append(" UCASE(CITY) LIKE @SEARCH3 OR ");
            sSQL.Append(" STATE LIKE @SEARCH4 OR ");
            sSQL.Append(" POSTALCD LIKE @SEARCH5 OR ");
            sSQL.Append(" OFFICEPHONE LIKE @SEARCH6)");
            oParms = new List<OleDbParameter>();
            oParms.Add(DBDataHelper.CreateParm("@SEARCH1", "%" + sText + "%"));
            oParms.Add(DBDataHelper.CreateParm("@SEARCH2", "%" + sText + "%"));
            oParms.Add(DBDataHelper.CreateParm("@SEARCH3", "%" + sText + "%"));
            oParms.Add(DBDataHelper.CreateParm("@SEARCH4", "%" + sText + "%"));
            oParms.Add(DBDataHelper.CreateParm("@SEARCH5", "%" + sText + "%"));
            oParms.Add(DBDataHelper.CreateParm("@SEARCH6", "%" + sText + "%"));
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            while (oDr.Read())
            {
                clCompanyKeyList.Add(new Guid(oDr["MASTERINFO_ID"].ToString()));
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            sSQL = new StringBuilder();
            // Second pass adds the company of every person whose first name, last name, middle
            // initial or title contains the text, skipping companies already found by the first
            // pass.
            sSQL.Append(" SELECT CompanyID FROM PERSON WHERE (");
            sSQL.Append(" UCase(FirstName) Like @SEARCH1 OR ");
            sSQL.Append(" UCase(LastName) Like @SEARCH2 OR ");
            sSQL.Append(" UCase(MI) Like @SEARCH3 OR ");
            sSQL.Append(" UCase(Title) Like @SEARCH4)");
            oParms = new List<OleDbParameter>();
            oParms.Add(DBDataHelper.CreateParm("@SEARCH1", "%" + sText + "%"));
            oParms.Add(DBDataHelper.CreateParm("@SEARCH2", "%" + sText + "%"));
            oParms.Add(DBDataHelper.CreateParm("@SEARCH3", "%" + sText + "%"));
            oParms.Add(DBDataHelper.CreateParm("@SEARCH4", "%" + sText + "%"));

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            while (oDr.Read())
            {
                if (!clCompanyKeyList.Contains(new Guid(oDr["CompanyID"].ToString())))
                    clCompanyKeyList.Add(new Guid(oDr["CompanyID"].ToString()));
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clCompanyKeyList;
        }

        /// <summary>
        /// Gets a list (key list toya) of groups
        /// </summary>
        /// <returns>The list of group keys</returns>
        public GuidKeyList CompanyIDsGet()
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            GuidKeyList clCompanyKeyList = new GuidKeyList();
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Reads every MASTERINFO ID, with no Deleted filter.
            sSQL.Append("Select MASTERINFO_ID from MASTERINFO");
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);

            while (oDr.Read())
            {
                clCompanyKeyList.Add(new Guid(oDr["MASTERINFO_ID"].ToString()));
            }

            DBDataHelper.CloseDR(moCommand, oDr);
            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clCompanyKeyList;
        }

        /// <summary>
        /// Gets all the groups
        /// </summary>
        /// <param name="flgDeep">Get small versions of the group info or go deep</param>
        /// <returns>the list of groups</returns>
        public GroupList GroupListGet(Boolean flgDeep)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            GroupList clAttendeeGroupList = new GroupList();
            Group clAttendeeGroup;
            DateTime dtTime = DateTime.MinValue;

            DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Companies that are not soft-deleted, sorted by name. Each row becomes a shallow
            // Group with no people, events or payments attached.
            sSQL.Append("Select * from MASTERINFO Where DELETED=false ");
            sSQL.Append("ORDER BY NAME ");
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);

            while (oDr.Read())
            {
                clAttendeeGroup = AttendeeGroupInfoRead(oDr);
                clAttendeeGroupList.Add(clAttendeeGroup);
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            // FinancialsUpdate then fills the fee and payment totals for every group from three
            // whole-table queries. The whole load is therefore four queries whatever the number of
            // groups.
            FinancialsUpdate(clAttendeeGroupList);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clAttendeeGroupList;
        }

        /// <summary>
        /// Gets all the groups
        /// </summary>
        /// <param name="flgDeep">Get small versions of the group info or go deep</param>
        /// <returns>the list of groups</returns>
        public GroupList GroupListGet(Boolean flgDeep, string sFromText, string sToText)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            GroupList clAttendeeGroupList = new GroupList();
            Group clAttendeeGroup;
            DateTime dtTime = DateTime.MinValue;
            List<OleDbParameter> oParms = null;


            DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL.Append("Select * from MASTERINFO Where DELETED=false ");

            // The name range applies only when both bounds are non-empty. Between includes both
            // ends, so "A" to "M" includes a company named exactly "M" but not "Mason".
            if (sFromText.Length > 0 && sToText.Length > 0)
            {
                sSQL.Append("and NAME between @FROMTEXT AND @TOTEXT ");
                oParms = new List<OleDbParameter>();
                oParms.Add(DBDataHelper.CreateParm("@FROMTEXT", sFromText));
                oParms.Add(DBDataHelper.CreateParm("@TOTEXT", sToText));
            }
            sSQL.Append("ORDER BY NAME ");

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            while (oDr.Read())
            {
                clAttendeeGroup = AttendeeGroupInfoRead(oDr);
                clAttendeeGroupList.Add(clAttendeeGroup);
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            FinancialsUpdate(clAttendeeGroupList);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clAttendeeGroupList;
        }

        /// <summary>
        /// Fills each group's participant fee, event fee and amount paid from per-company totals. A
        /// group absent from one of the totals keeps whatever value its financials already held for
        /// that figure.
        /// </summary>
        public void FinancialsUpdate(GroupList oCompanyList)
        {
            Hashtable oEventRates;
            Hashtable oPersonRates;
            Hashtable oPayments;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Three queries load the totals for every company up front, so the loop below does
            // only hashtable lookups.
            oEventRates = EventRateListGet();
            oPersonRates = PersonRateListGet();
            oPayments = PaymentListGet();

            foreach (Group oGroup in oCompanyList)
            {
                if (oPersonRates.ContainsKey(oGroup.gGroupID))
                {
                    // The unboxing casts succeed because the three loaders store decimal values.
                    oGroup.oFinancials.dParticipantFee = (decimal)oPersonRates[oGroup.gGroupID];
                }
                if (oEventRates.ContainsKey(oGroup.gGroupID))
                {
                    oGroup.oFinancials.dEventFee = (decimal)oEventRates[oGroup.gGroupID];
                }
                if (oPayments.ContainsKey(oGroup.gGroupID))
                {
                    oGroup.oFinancials.dPaid = (decimal)oPayments[oGroup.gGroupID];
                }
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);
        }

        /// <summary>
        /// Loads per-company event fee totals from EventRateByCompany into a Hashtable keyed by
        /// company Guid, with decimal values.
        /// </summary>
        public Hashtable EventRateListGet()
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            Hashtable clRateList = new Hashtable();
            Guid gKey;
            decimal dValue;
            DateTime dtTime = DateTime.MinValue;

            DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL.Append("Select CompanyID, SumOfEventValue from EventRateByCompany");
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);

            while (oDr.Read())
            {
                // Columns are read by position: 0 is the company ID and 1 is the sum.
                // decimal.Parse uses the current culture and throws on a null sum, and Add throws
                // if the same company appears twice.
                gKey = new Guid(oDr[0].ToString());
                dValue = decimal.Parse(oDr[1].ToString());
                clRateList.Add(gKey, dValue);
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clRateList;
        }

        /// <summary>
        /// Same shape as EventRateListGet, but reads per-company participant fee totals from
        /// PersonRateByCompany.
        /// </summary>
        public Hashtable PersonRateListGet()
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            Hashtable clRateList = new Hashtable();
            Guid gKey;
            decimal dValue;
            DateTime dtTime = DateTime.MinValue;

            DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL.Append("Select CompanyID, SumOfRate_Value from PersonRateByCompany");
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);

            while (oDr.Read())
            {
                gKey = new Guid(oDr[0].ToString());
                dValue = decimal.Parse(oDr[1].ToString());
                clRateList.Add(gKey, dValue);
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clRateList;
        }

        /// <summary>
        /// Per-company payment totals from PaymentByCompany, keyed by company Guid with decimal
        /// values. The parsing and duplicate-key rules are the same as in EventRateListGet.
        /// </summary>
        public Hashtable PaymentListGet()
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            Hashtable clPaymentTotals = new Hashtable();
            Guid gKey;
            decimal dValue;
            DateTime dtTime = DateTime.MinValue;

            DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL.Append("Select CompanyID, SumOfPaymentValue from PaymentByCompany");
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);

            while (oDr.Read())
            {
                gKey = new Guid(oDr[0].ToString());
                dValue = decimal.Parse(oDr[1].ToString());
                clPaymentTotals.Add(gKey, dValue);
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clPaymentTotals;
        }

        /// <summary>
        /// Gets a group from the db based on its key
        /// </summary>
        /// <param name="gAttendeeGroupID">The key</param>
        /// <param name="flgDeep">Gets deep info or not</param>
        /// <returns>The group</returns>
        public Group AttendeeGroupGet(System.Guid gAttendeeGroupID, Boolean flgDeep)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            // Starts from an empty Group, so a missing ID returns a blank group rather than null.
            Group clAttendeeGroup = new Group();
            DateTime dtTime = DateTime.MinValue;
            List<OleDbParameter> oParms = new List<OleDbParameter>();

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // There is no Deleted filter, so a soft-deleted company can still be read by ID.
            sSQL.Append("Select * from MASTERINFO WHERE MASTERINFO_ID=@MASTERINFOID");
            oParms.Add(DBDataHelper.CreateParm("@MASTERINFOID", gAttendeeGroupID));
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            if (oDr.Read())
            {

                clAttendeeGroup = AttendeeGroupInfoRead(oDr);
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            // A deep load adds the company's people, registration entries and payments, each
            // through its own queries. UpdateFromLists then works out the financials from those
            // lists rather than from the summary queries used by FinancialsUpdate.
            if (flgDeep)
            {
                clAttendeeGroup.oPersonList = PersonListGet(gAttendeeGroupID);
                clAttendeeGroup.oEventList = RegisterEntriesGet(gAttendeeGroupID);
                clAttendeeGroup.oPaymentList = PaymentListGet(gAttendeeGroupID);
                clAttendeeGroup.oFinancials.UpdateFromLists();
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return clAttendeeGroup;
        }

        /// <summary>
        /// Reads a group from the datareader
        /// </summary>
        /// <param name="oDR">The reader</param>
        /// <returns>The group</returns>
        protected Group AttendeeGroupInfoRead(OleDbDataReader oDR)
        {
            // Maps one MASTERINFO row onto a Group. The ID must hold Guid text, and every other
            // column becomes a string, with null read as empty.
            Group clGroup = new Group();
            clGroup.gGroupID = new Guid(oDR["MASTERINFO_ID"].ToString());
            clGroup.sName = oDR["NAME"].ToString();
            clGroup.oAddress.sAddressLine1 = oDR["ADDRESSLINE1"].ToString();
            clGroup.oAddress.sCity = oDR["CITY"].ToString();
            clGroup.oAddress.sState = oDR["STATE"].ToString();
            clGroup.oAddress.sZipcode = oDR["POSTALCD"].ToString();
            clGroup.oPhoneNumber.sPhoneNumber = oDR["OFFICEPHONE"].ToString();
            clGroup.sEmail = oDR["EMAIL"].ToString();
            return clGroup;
        }


        /// <summary>
        /// Puts A group into the db
        /// </summary>
        /// <param name="oAttendeeGroup">The group</param>
        /// <returns>Success</returns>
        public bool AttendeeGroupPut(Group oAttendeeGroup, Guid gModUserID)
        {
            List<History> oHistoryItems = new List<History>();
            // One timestamp is shared by every history item of this save, so they all carry the
            // same CreateDate.
            DateTime dtTime = DateTime.Now;

            // The order matters. The company is written first, so a new group has its ID before
            // people and payments copy it into gCompanyID. People are saved before registrations,
            // because registrations for newly added people look up their PersonID by name among
            // the saved people.
            AttendeeGroupInfoPut(oAttendeeGroup, dtTime, ref oHistoryItems, gModUserID);
            AttendeeGroupPersonsPut(oAttendeeGroup, dtTime, ref oHistoryItems, gModUserID);
            AttendeeGroupRegisteredEventsPut(oAttendeeGroup, dtTime, ref oHistoryItems, gModUserID);
            AttendeeGroupPaymentsPut(oAttendeeGroup, dtTime, ref oHistoryItems, gModUserID);

            // History is written last, in one batch. The method returns true without checking the
            // individual writes.
            HistoryItemsPut(oHistoryItems, gModUserID);

            return true;
        }

        /// <summary>
        /// For an existing group, the stored copy is read before the write so that HandleHistory
        /// can compare old and new. A new group is inserted first, its generated key is then looked
        /// up by its field values, and history is recorded with no previous version.
        /// </summary>
        private void AttendeeGroupInfoPut(Group clGroup, DateTime dtTime, ref List<History> oHistoryItems, Guid gModUserID)
        {
            Group dbGroup;
            History oTempItem = null;
            bool flgNewGroup = (clGroup.gGroupID == Guid.Empty);

            if (!flgNewGroup)
            {
                dbGroup = AttendeeGroupGet(clGroup.gGroupID, false);
                oTempItem = dbGroup.HandleHistory(clGroup, dtTime);
            }
            AttendeeGroupPutMain(clGroup, gModUserID);

            if (flgNewGroup)
            {
                // AttendeeGroupKeyGet matches on all seven stored fields. Two companies with
                // identical values return whichever row is read first, and no match gives
                // Guid.Empty.
                clGroup.gGroupID = AttendeeGroupKeyGet(clGroup);
                oTempItem = clGroup.HandleHistory(null, dtTime);
            }

            if (oTempItem != null) oHistoryItems.Add(oTempItem);
        }

        private void AttendeeGroupPersonsPut(Group clGroup, DateTime dtTime, ref List<History> oHistoryItems, Guid gModUserID)
        {
            Person oPerson;
            History oTempItem = null;

            foreach (Person oTempPerson in clGroup.oPersonList)
            {
                oTempItem = null;
                // The delete flag is checked before the change flag. A person flagged for deletion
                // who was never saved (empty ID) is skipped, with no write and no history.
                if (oTempPerson.flgDelete)
                {
                    if (oTempPerson.gPersonID != Guid.Empty)
                    {
                        // The stored copy is read deeply before the delete, so the history item
                        // compares it with the submitted version.
                        oPerson = PersonGet(oTempPerson.gPersonID, true);
                        oTempItem = oPerson.HandleHistory(oTempPerson, dtTime);
                        PersonDelete(oTempPerson.gPersonID, gModUserID);
                    }
                }
                else if (oTempPerson.flgIsChanged)
                {
                    // The company ID is stamped from the group, which AttendeeGroupInfoPut has
                    // already set for a new group.
                    oTempPerson.gCompanyID = clGroup.gGroupID;
                    if (oTempPerson.gPersonID == Guid.Empty)
                    {
                        // A new person's history is recorded with no previous version.
                        oTempItem = oTempPerson.HandleHistory(null, dtTime);
                    }
                    else
                    {
                        oPerson = PersonGet(oTempPerson.gPersonID, true);
                        oTempItem = oPerson.HandleHistory(oTempPerson, dtTime);
                    }
                    // PersonPut does not write the generated PersonID back, so a newly added
                    // person keeps Guid.Empty in memory.
                    PersonPut(oTempPerson, gModUserID);
                }

                // A person with neither flag set produces no write and no history item.
                if (oTempItem != null) oHistoryItems.Add(oTempItem);
            }
        }

        private void AttendeeGroupRegisteredEventsPut(Group clGroup, DateTime dtTime, ref List<History> oHistoryItems, Guid gModUserID)
        {
            PersonList oPersons = null;
            RegisteredEvents oRegEvent;
            History oTempItem = null;

            foreach (RegisteredEvents oTempRegEvent in clGroup.oEventList)
            {
                oTempItem = null;
                // A registration set flagged for deletion is handled only when its person has a
                // saved ID. History is built from the stored set, then every registration row of
                // that person is flagged.
                if (oTempRegEvent.flgDelete)
                {
                    if (oTempRegEvent.oPerson.gPersonID != Guid.Empty)
                    {
                        oRegEvent = RegisterEventsGet(oTempRegEvent.oPerson.gPersonID);
                        oTempItem = oRegEvent.HandleHistory(oTempRegEvent, dtTime);
                        RegisterEventsDelete(oTempRegEvent, gModUserID);
                    }
                }
                else if (oTempRegEvent.flgIsChanged)
                {
                    // Registrations for people added in this same save still hold an empty
                    // PersonID, so the ID is found by name among the company's stored people. That
                    // list is loaded once, on first need, and reused for later entries.
                    if (oTempRegEvent.oPerson.gPersonID == Guid.Empty)
                    {
                        if (oPersons == null)
                        {
                            oPersons = PersonListGet(clGroup.gGroupID);
                        }
                        oTempRegEvent.oPerson.gPersonID = oPersons.PersonFind(oTempRegEvent.oPerson.oName).gPersonID;
                    }
                    // The stored registration set is read before the write, so that history
                    // compares it with the new set.
                    oRegEvent = RegisterEventsGet(oTempRegEvent.oPerson.gPersonID);
                    if (oRegEvent == null)
                    {
                        oTempItem = oTempRegEvent.HandleHistory(null, dtTime);
                    }
                    else
                    {

                        oTempItem = oRegEvent.HandleHistory(oTempRegEvent, dtTime);
                    }
                    // RegisterEventsPut then inserts, revives or soft-deletes rows so the database
                    // matches the submitted set.
                    RegisterEventsPut(oTempRegEvent, gModUserID);
                }

                if (oTempItem != null) oHistoryItems.Add(oTempItem);
            }
        }

        private void AttendeeGroupPaymentsPut(Group clGroup, DateTime dtTime, ref List<History> oHistoryItems, Guid gModUserID)
        {
            Payment oPayment;
            History oTempItem = null;

            foreach (Payment oTempPayment in clGroup.oPaymentList)
            {
                oTempItem = null;
                // A payment flagged for deletion is handled only when it has a saved ID. History
                // is built from the stored copy before the soft delete.
                if (oTempPayment.flgDelete)
                {
                    if (oTempPayment.gPaymentID != Guid.Empty)
                    {
                        oPayment = PaymentGet(oTempPayment.gPaymentID);
                        oTempItem = oPayment.HandleHistory(oTempPayment, dtTime);
                        PaymentDelete(oTempPayment.gPaymentID, gModUserID);
                    }
                }
                else if (oTempPayment.flgIsChanged)
                {
                    oTempPayment.gCompanyID = clGroup.gGroupID;
                    // PaymentGet returns null for an unsaved payment (empty or unknown ID), which
                    // selects history with no previous version.
                    oPayment = PaymentGet(oTempPayment.gPaymentID);
                    if (oPayment == null)
                    {
                        oTempItem = oTempPayment.HandleHistory(null, dtTime);
                    }
                    else
                    {
                        oTempItem = oPayment.HandleHistory(oTempPayment, dtTime);
                    }
                    PaymentPut(oTempPayment, gModUserID);
                }

                if (oTempItem != null) oHistoryItems.Add(oTempItem);
            }
        }

        /// <summary>
        /// Stores the master info of a group in the db
        /// </summary>
        /// <param name="clAttendeeGroup">The group</param>
        /// <returns>Success</returns>
        private bool AttendeeGroupPutMain(Group clAttendeeGroup, Guid gModUserID)
        {
            StringBuilder sSQL = new StringBuilder();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Values are added in the placeholder order shared by both statements. POSTALCD takes
            // the zip code parameter and comes before STATE in both the column list and the
            // parameter list.
            oParms.Add(DBDataHelper.CreateParm("@NAME", clAttendeeGroup.sName, 50));
            oParms.Add(DBDataHelper.CreateParm("@ADDLINE1", clAttendeeGroup.oAddress.sAddressLine1, 50));
            oParms.Add(DBDataHelper.CreateParm("@CITY", clAttendeeGroup.oAddress.sCity, 50));
            oParms.Add(DBDataHelper.CreateParm("@ZIPCODE", clAttendeeGroup.oAddress.sZipcode,5));
            oParms.Add(DBDataHelper.CreateParm("@STATE", clAttendeeGroup.oAddress.sState, 2));
            oParms.Add(DBDataHelper.CreateParm("@OFFICEPHONE", clAttendeeGroup.oPhoneNumber.sPhoneNumber, 10));
            oParms.Add(DBDataHelper.CreateParm("@EMAIL", clAttendeeGroup.sEmail, 255));
            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
 
            if (clAttendeeGroup.gGroupID == Guid.Empty)
            {
                // Create some SQL for an insert
                sSQL.Append(" INSERT INTO MASTERINFO ");
                sSQL.Append("( NAME, ADDRESSLINE1, CITY, POSTALCD, STATE, OFFICEPHONE, EMAIL,");
                sSQL.Append("ModifyDate, ModifiedBy, CreateDate, CreatedBy) ");
                sSQL.Append(" Values ");
                sSQL.Append("( @NAME, @ADDLINE1, @CITY, @ZIPCODE, @STATE, @OFFICEPHONE, @EMAIL,");
                sSQL.Append(" @MODDATE, @MODUSER, @CREATEDATE, @CREATEUSER) ");

                oParms.Add(DBDataHelper.CreateParm("@CREATEDATE", DateTime.Now));
                oParms.Add(DBDataHelper.CreateParm("@CREATEUSER", gModUserID));

                // Inserts go through InsertSQL and updates through ExecuteSQL. The row count is
                // not checked, so the method returns true either way.
                DBDataHelper.InsertSQL(moCommand, moDB, sSQL, oParms);

            }
            else
            {
                // Create some SQL for an update
                sSQL.Append(" UPDATE MASTERINFO SET ");
                sSQL.Append(" NAME= @NAME, ");
                sSQL.Append(" ADDRESSLINE1= @ADDLINE1, ");
                sSQL.Append(" CITY= @CITY, ");
                sSQL.Append(" POSTALCD= @ZIPCODE, ");
                sSQL.Append(" STATE= @STATE, ");
                sSQL.Append(" OFFICEPHONE= @OFFICEPHONE, ");
                sSQL.Append(" EMAIL= @EMAIL, ");
                sSQL.Append(" ModifyDate= @MODDATE, ");
                sSQL.Append(" ModifiedBy= @MODUSER ");
                sSQL.Append(" WHERE MASTERINFO_ID= @MASTERINFOID");

                oParms.Add(DBDataHelper.CreateParm("MASTERINFOID", clAttendeeGroup.gGroupID));

                DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
            }
            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return true;
        }

        /// <summary>
        /// Deletes a group from the db
        /// </summary>
        /// <param name="gAttendeeGroupID">The key</param>
        /// <returns>Success</returns>
        public bool AttendeeGroupDelete(System.Guid gAttendeeGroupID, Guid gModUserID)
        {
            StringBuilder sSQL = null;
            List<OleDbParameter> oParms = null;
            OleDbTransaction oTran;
            bool flgSuccess = false;
            DateTime dtTime = DateTime.MinValue;
 
            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // All four soft deletes run in one transaction on moDB, so they commit together. If an
            // OleDbException occurs, they are rolled back together.
            oTran = moDB.BeginTransaction();

            try
            {
                // First Create some SQL to delete the payments
                sSQL = new StringBuilder();
                // Step 1: the company's payments.
                sSQL.Append(" update PAYMENT set ");
                sSQL.Append(" Deleted=true, ");
                sSQL.Append(" ModifyDate=@MODDATE, ");
                sSQL.Append(" ModifyBy=@MODUSER ");
                sSQL.Append(" WHERE ");
                sSQL.Append(" COMPANYID=@COMPANYID ");

                oParms = new List<OleDbParameter>();
                oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
                oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
                oParms.Add(DBDataHelper.CreateParm("@COMPANYID", gAttendeeGroupID));

                DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms, oTran);

                sSQL = new StringBuilder();
                sSQL.Append(" update REGISTEREDEVENTS set ");
                sSQL.Append(" Deleted=true, ");
                sSQL.Append(" ModifyDate=@MODDATE, ");
                sSQL.Append(" ModifyBy=@MODUSER ");
                // Step 2: registrations of every person in the company, found by a subquery. The
                // company ID is written into the SQL as a braced GUID literal, so only the two
                // audit parameters are bound.
                sSQL.Append(" WHERE PERSONID In ");
                sSQL.Append(" (SELECT PersonID ");
                sSQL.Append(" FROM PERSON ");
                sSQL.Append(" WHERE CompanyID={" + gAttendeeGroupID.ToString() + "}) ");

                oParms = new List<OleDbParameter>();
                oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
                oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));

                DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms, oTran);

                sSQL = new StringBuilder();
                // Step 3: the company's people.
                sSQL.Append(" update PERSON set");
                sSQL.Append(" Deleted=true, ");
                sSQL.Append(" ModifyDate=@MODDATE, ");
                sSQL.Append(" ModifiedBy=@MODUSER ");
                sSQL.Append(" where COMPANYID=@COMPANYID ");

                oParms = new List<OleDbParameter>();
                oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
                oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
                oParms.Add(DBDataHelper.CreateParm("@COMPANYID", gAttendeeGroupID));

                DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms, oTran);

                sSQL = new StringBuilder();
                // Step 4: the company row itself.
                sSQL.Append(" UPDATE MASTERINFO SET ");
                sSQL.Append(" DELETED = true, ");
                sSQL.Append(" ModifyDate= @MODDATE, ");
                sSQL.Append(" ModifiedBy= @MODUSER ");
                sSQL.Append(" WHERE MASTERINFO_ID= @COMPANYID");

                oParms = new List<OleDbParameter>();
                oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
                oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
                oParms.Add(DBDataHelper.CreateParm("@COMPANYID", gAttendeeGroupID));

                DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms, oTran);


                oTran.Commit();

                flgSuccess = true;
            }
            catch (System.Data.OleDb.OleDbException)
            {
                // On OleDbException the transaction is rolled back and false is returned.
                // Exceptions of any other type are not caught here.
                oTran.Rollback();
                flgSuccess = false;
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return flgSuccess;
        }

        /// <summary>
        /// Gets the group key based on its unqiue values
        /// </summary>
        /// <param name="clAttendeeGroup">The group</param>
        /// <returns>The key</returns>
        public Guid AttendeeGroupKeyGet(Group clAttendeeGroup)
        {

            StringBuilder sSQL = new StringBuilder();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            OleDbDataReader oDr;
            Guid gKey = Guid.Empty;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            oParms.Add(DBDataHelper.CreateParm("@NAME", clAttendeeGroup.sName, 50));
            oParms.Add(DBDataHelper.CreateParm("@ADDLINE1", clAttendeeGroup.oAddress.sAddressLine1, 50));
            oParms.Add(DBDataHelper.CreateParm("@CITY", clAttendeeGroup.oAddress.sCity, 50));
            oParms.Add(DBDataHelper.CreateParm("@ZIPCODE", clAttendeeGroup.oAddress.sZipcode, 5));
            oParms.Add(DBDataHelper.CreateParm("@STATE", clAttendeeGroup.oAddress.sState, 2));
            oParms.Add(DBDataHelper.CreateParm("@OFFICEPHONE", clAttendeeGroup.oPhoneNumber.sPhoneNumber, 10));
            oParms.Add(DBDataHelper.CreateParm("@EMAIL", clAttendeeGroup.sEmail, 255));
    
            // Matches on all seven fields exactly as AttendeeGroupPutMain wrote them, with the
            // same parameter sizes, so a row inserted a moment earlier is found again. Only the
            // first match is read, and Guid.Empty is returned when nothing matches.
            sSQL.Append(" SELECT MASTERINFO_ID FROM MASTERINFO ");
            sSQL.Append(" WHERE ");
            sSQL.Append("( NAME= @NAME AND ");
            sSQL.Append("  ADDRESSLINE1= @ADDLINE1 AND ");
            sSQL.Append("  CITY= @CITY AND ");
            sSQL.Append("  POSTALCD= @ZIPCODE AND ");
            sSQL.Append("  STATE= @STATE AND ");
            sSQL.Append("  OFFICEPHONE= @OFFICEPHONE AND ");
            sSQL.Append("  EMAIL= @EMAIL) ");

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            if (oDr.Read())
            {
                // The direct cast requires MASTERINFO_ID to come back as a GUID value.
                gKey = (Guid)oDr[0];
            }
            DBDataHelper.CloseDR(moCommand, oDr);
            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return gKey;
        }

        /// <summary>
        /// Gets a list of groups and the count of participants
        /// </summary>
        /// <returns>The hastable with the key and count</returns>
        public Hashtable ParticpantCountPerGroupGet()
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            Hashtable oList = new Hashtable();
            Guid gKey;
            int iCount;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Per-company participant counts from AttendeeByCompany, keyed by company Guid.
            // int.Parse throws on a null count, and Add throws if a company appears twice.
            sSQL.Append("Select CompanyID, CountOfPersonID from AttendeeByCompany");
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);

            while (oDr.Read())
            {
                gKey = new Guid(oDr[0].ToString());
                iCount = int.Parse(oDr[1].ToString());
                oList.Add(gKey, iCount);
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return oList;
        }

        #endregion

        #region Conference Info Methods

        /// <summary>
        /// Stores the conference logo in the db
        /// </summary>
        public void ConferenceLogoPut(Bitmap picGraphic, int iBrightness, int iContrast)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbParameter oParmImage;
            Byte[] arrImage;
            MemoryStream oPictureStream = new MemoryStream();
            List<OleDbParameter> oParms = null;
            int iSuccess = 0;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // A null bitmap writes nothing, and the brightness and contrast values are then
            // ignored as well.
            if (picGraphic != null)
            {
                // Grab the informatioin from the image
                picGraphic.Save(oPictureStream, ImageFormat.Bmp);
                // The image is re-encoded as uncompressed BMP, so the stored size follows the
                // pixel dimensions rather than the size of the original file. For example, 200×100
                // at 24 bits per pixel is 60,000 bytes of pixel data plus a 54-byte header.
                arrImage = oPictureStream.ToArray();
                oPictureStream.Close();
                oParms = new List<OleDbParameter>();
                // The binary parameter is built directly, with the array length as its size,
                // instead of going through CreateParm.
                oParmImage = new OleDbParameter("@PHOTO", OleDbType.Binary, arrImage.Length, ParameterDirection.Input, false, 0, 0, null, DataRowVersion.Current, arrImage);
                oParms.Add(oParmImage);

                oParms.Add(DBDataHelper.CreateParm("@BRIGHTNESS", iBrightness));
                oParms.Add(DBDataHelper.CreateParm("@CONTRAST", iContrast));

                // Create some SQL
                sSQL.Append("UPDATE CONFERENCEINFO SET CONFERENCEIMAGE=@PHOTO, BRIGHTNESS=@BRIGHTNESS, CONTRAST=@CONTRAST ");

                // Update then insert: the UPDATE has no WHERE clause, so it rewrites every
                // CONFERENCEINFO row. Only when the table is empty and zero rows change does the
                // insert below create a row.
                iSuccess = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
                if (iSuccess == 0)
                {
                    oParms = new List<OleDbParameter>();
                    oParmImage = new OleDbParameter("@PHOTO", OleDbType.Binary, arrImage.Length, ParameterDirection.Input, false, 0, 0, null, DataRowVersion.Current, arrImage);
                    oParms.Add(oParmImage);
                    oParms.Add(DBDataHelper.CreateParm("@BRIGHTNESS", iBrightness));
                    oParms.Add(DBDataHelper.CreateParm("@CONTRAST", iContrast));

                    sSQL = new StringBuilder();
                    sSQL.Append("INSERT INTO CONFERENCEINFO (CONFERENCEIMAGE,BRIGHTNESS,CONTRAST) VALUES (@PHOTO, @BRIGHTNESS, @CONTRAST)");
                    iSuccess = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
                }
            }
            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);
        }

        /// <summary>
        /// Gets the conference logo from the db
        /// </summary>
        /// <returns>The logo</returns>
        public Bitmap ConferenceLogoGet()
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            MemoryStream oPictureStream;
            Bitmap oPicture = null;
            int iSize;
            DateTime dtTime = DateTime.MinValue;
            byte[] arrImage;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL = new StringBuilder();
            sSQL.Append("Select CONFERENCEIMAGE from CONFERENCEINFO");

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);
            if (oDr.Read())
            {
                try
                {
                    // Calling GetBytes with a null buffer returns the field's length, which sizes
                    // the array for the real read that follows.
                    iSize = (int)oDr.GetBytes(0, 0, null, 0, int.MaxValue);
                    arrImage = new byte[iSize];
                    oDr.GetBytes(0, 0, arrImage, 0, arrImage.Length);
                    // The stream is not closed, because a Bitmap loaded from a stream needs that
                    // stream for as long as the Bitmap is in use.
                    oPictureStream = new MemoryStream(arrImage);
                    // validateImageData is true, so corrupt bytes fail here and are caught below
                    // rather than later when the image is drawn.
                    oPicture = (Bitmap)Bitmap.FromStream(oPictureStream, false, true);
                }
                catch (Exception oError)
                {
                    // Any failure is only written to debug output, and the method then returns
                    // null, the same result as when there is no row.
                    System.Diagnostics.Debug.WriteLine("Unable to load image " + oError.ToString());
                }
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return oPicture;
        }

        /// <summary>
        /// Stores conference Info into the db
        /// </summary>
        /// <param name="oConference">The conference</param>
        /// <returns>Success</returns>
        public bool ConferencePut(Conference oConference, Guid gModUserID)
        {
            StringBuilder sSQL = new StringBuilder();
            int iSuccess;
            OleDbParameter oParm;
            List<OleDbParameter> oParms = null;
            DateTime dtTime = DateTime.MinValue;
            Conference oOldConference = null;
            List<History> oHistoryItems = new List<History>();
            History oTempItem = null;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // The stored conference, including logo, categories and events, is read first, so
            // history can compare each part with the submitted version.
            oOldConference = ConferenceGet(true);

            oParms = new List<OleDbParameter>();
            // These parameters are created directly rather than through CreateParm, so their types
            // are inferred from the values.
            oParm = new OleDbParameter("@NAME", oConference.sName);
            oParms.Add(oParm);
            oParm = new OleDbParameter("@LOGOS", oConference.flgUseLogo);
            oParms.Add(oParm);

            // Create some SQL to update conference info
            sSQL.Append(" UPDATE CONFERENCEINFO SET ");
            sSQL.Append("     CONFERENCENAME=@NAME,    ");
            sSQL.Append("     UseLogos=@LOGOS ");

            // Update then insert, as for the logo: zero rows updated means no conference row
            // existed. One is inserted, and history records the conference as new.
            iSuccess = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
            if (iSuccess == 0)
            {
                oParms = new List<OleDbParameter>();
                oParm = new OleDbParameter("@NAME", oConference.sName);
                oParms.Add(oParm);
                oParm = new OleDbParameter("@LOGOS", oConference.flgUseLogo);
                oParms.Add(oParm);
                sSQL = new StringBuilder();
                sSQL.Append("INSERT INTO CONFERENCEINFO (CONFERENCENAME,UseLogos) VALUES (@NAME,@LOGOS)");
                iSuccess = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
                oTempItem = oConference.HandleHistory(null, DateTime.Now);
            }
            else
            {
                oTempItem = oOldConference.HandleHistory(oConference, DateTime.Now);
            }
            // The conference's own history item goes into the batch before the category and event
            // items.
            oHistoryItems.Add(oTempItem);

            // Categories: an empty ID means new, and the category is inserted even if it is also
            // flagged for deletion. Otherwise the delete flag takes priority over the change flag,
            // and categories with neither flag are skipped. Old versions for history are looked up
            // by ID in the stored conference's list.
            foreach (Category oRate in oConference.listCategories)
            {
                if (oRate.gCategoryID == Guid.Empty)
                {
                    oTempItem = oRate.HandleHistory(null, DateTime.Now);
                    oHistoryItems.Add(oTempItem);
                    CategoryPut(oRate, gModUserID);
                }
                else if (oRate.flgDelete)
                {
                    oTempItem = oOldConference.listCategories.CategoryGet(oRate.gCategoryID).HandleHistory(oRate, DateTime.Now);
                    oHistoryItems.Add(oTempItem);
                    CategoryDelete(oRate.gCategoryID, gModUserID);
                }
                else if (oRate.flgIsChanged)
                {
                    oTempItem = oOldConference.listCategories.CategoryGet(oRate.gCategoryID).HandleHistory(oRate, DateTime.Now);
                    oHistoryItems.Add(oTempItem);
                    CategoryPut(oRate, gModUserID);
                }
            }

            // Events follow the same three-way rule as categories: empty ID inserts, then
            // deletion, then change.
            foreach (Event oEvent in oConference.listEvents)
            {
                if (oEvent.gEventID == Guid.Empty)
                {
                    oTempItem = oEvent.HandleHistory(null, DateTime.Now);
                    oHistoryItems.Add(oTempItem);
                    EventPut(oEvent, gModUserID);
                }
                else if (oEvent.flgDelete)
                {
                    oTempItem = oOldConference.listEvents.EventGet(oEvent.gEventID).HandleHistory(oEvent, DateTime.Now);
                    oHistoryItems.Add(oTempItem);
                    EventDelete(oEvent.gEventID, gModUserID);
                }
                else if (oEvent.flgIsChanged)
                {
                    oTempItem = oOldConference.listEvents.EventGet(oEvent.gEventID).HandleHistory(oEvent, DateTime.Now);
                    oHistoryItems.Add(oTempItem);
                    EventPut(oEvent, gModUserID);
                }
            }

            // All history items go out in one batch. The method returns true without checking the
            // individual writes.
            HistoryItemsPut(oHistoryItems, gModUserID);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return true;
        }

        /// <summary>
        /// Gets the conference info from the db
        /// </summary>
        /// <param name="flgGetLogo">Gets the logo or not</param>
        /// <returns>The conference</returns>
        public Conference ConferenceGet(bool flgGetLogo)
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            Conference oDBConference = new Conference();
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL = new StringBuilder();
            // Reads only the first CONFERENCEINFO row. With no row, the Conference keeps its
            // default values.
            sSQL.Append("Select CONFERENCENAME, UseLogos, Brightness, Contrast from CONFERENCEINFO");

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);
            if (oDr.Read())
            {
                oDBConference.sName = oDr["CONFERENCENAME"].ToString();
                // UseLogos is cast with no DBNull check. Brightness and Contrast are checked for
                // null first, and their casts to short need 16-bit integer columns.
                oDBConference.flgUseLogo = (bool)oDr["UseLogos"];
                if (!(oDr["Brightness"] is DBNull)) oDBConference.iBrightness = (short)oDr["Brightness"];
                if (!(oDr["Contrast"] is DBNull)) oDBConference.iContrast = (short)oDr["Contrast"];
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            if (flgGetLogo)
            {
                oDBConference.bGraphic = this.ConferenceLogoGet();
            }
            // Categories and events are always loaded with enrollment counts, whether or not the
            // logo is requested. That costs one grouped count query for categories plus one count
            // query per event.
            oDBConference.listCategories = CategoryListGet(true);
            oDBConference.listEvents = EventListGet(true);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return oDBConference;
        }
        #endregion
        #region History Methods

        /// <summary>
        /// Puts history items into the db
        /// </summary>
        /// <param name="oHistoryItems">The history items</param>
        /// <param name="gModUserID">The modify user id</param>
        /// <returns>Success</returns>
        public bool HistoryItemsPut(List<History> oHistoryItems, Guid gModUserID)
        {
            StringBuilder sSQL = null;
            List<OleDbParameter> oParms = null;
            bool flgSuccess = false;
            int iRowsAffected = 0;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            foreach (History oHistory in oHistoryItems)
            {
                // Null entries are skipped, so callers may add HandleHistory results without
                // checking them first.
                if (oHistory == null) continue;
                sSQL = new StringBuilder();
                oParms = new List<OleDbParameter>();

                oParms.Add(DBDataHelper.CreateParm("@COMPANYID", oHistory.gCompanyID));
                // The enums are stored as their integer codes, matching the int.Parse casts in
                // HistoryItemRead.
                oParms.Add(DBDataHelper.CreateParm("@HISTORYTYPE", (int)oHistory.eHistoryType));
                oParms.Add(DBDataHelper.CreateParm("@HISTORYACTION", (int)oHistory.eActionType));
                oParms.Add(DBDataHelper.CreateParm("@HISTORYDESC", oHistory.sDescription, 255));
                // The item's own timestamp is stored, not the time of this write, so a batch built
                // by AttendeeGroupPut shares one CreateDate.
                oParms.Add(DBDataHelper.CreateParm("@CREATEDATE", oHistory.dtCreated));
                oParms.Add(DBDataHelper.CreateParm("@CREATEUSER", gModUserID));

                sSQL.Append(" Insert into History ( ");
                sSQL.Append(" CompanyID, HistoryType, HistoryAction,");
                sSQL.Append(" HistoryDesc, CreateDate, CreatedBy) ");
                sSQL.Append(" Values (@COMPANYID, @HISTORYTYPE, @HISTORYACTION, ");
                sSQL.Append(" @HISTORYDESC, @CREATEDATE, @CREATEUSER)");

                iRowsAffected = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
            }

            // Only the last executed insert decides the result. An empty or all-null list returns
            // false; three items whose last insert affects one row return true.
            if (iRowsAffected > 0)
            {
                flgSuccess = true;
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return flgSuccess;
        }

        /// <summary>
        /// Returns all record for a group
        /// </summary>
        /// <param name="gCompanyID">The id of the group</param>
        /// <returns>the history items</returns>
        public List<History> HistoryItemsGet(Guid gCompanyID)
        {
            List<History> oHistoryList = new List<History>();
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            History oHistoryItem;
            DateTime dtTime = DateTime.MinValue;
            List<OleDbParameter> oParms = new List<OleDbParameter>();

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // All history rows for the company, in whatever order the database returns them.
            sSQL.Append(" Select * from HISTORY WHERE CompanyID=@COMPANYID ");
            oParms.Add(DBDataHelper.CreateParm("@COMPANYID", gCompanyID));

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            while (oDr.Read())
            {
                oHistoryItem = HistoryItemRead(oDr);
                oHistoryList.Add(oHistoryItem);
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return oHistoryList;
        }

        /// <summary>
        /// Reads a history item from the db
        /// </summary>
        /// <param name="oDr">The datareader</param>
        /// <returns>A history item</returns>
        protected History HistoryItemRead(OleDbDataReader oDr)
        {
            // CreatedBy must hold Guid text and CreateDate must parse under the current culture.
            // The enum casts accept any integer code.
            History oHistoryItem = new History();
            oHistoryItem.gCompanyID = new Guid(oDr["CompanyID"].ToString());
            oHistoryItem.dtCreated = DateTime.Parse(oDr["CreateDate"].ToString());
            oHistoryItem.sDescription = oDr["HistoryDesc"].ToString();
            oHistoryItem.gUserID = new Guid(oDr["CreatedBy"].ToString());
            oHistoryItem.eHistoryType = (Constants.HistoryType)int.Parse(oDr["HistoryType"].ToString());
            oHistoryItem.eActionType = (Constants.HistoryAction)int.Parse(oDr["HistoryAction"].ToString());
            return oHistoryItem;
        }
        #endregion

        #region LicenseWorkstation Methods

        /// <summary>
        /// Lists every ENTITIES row as a license date plus a workstation name, by decrypting the
        /// row's first two columns.
        /// </summary>
        public WorkstationLicenseList WorkstationListGet()
        {
            StringBuilder sSQL = new StringBuilder();
            WorkstationLicense oWorkstationLicense;
            WorkstationLicenseList oWorkstationLicenseList = new WorkstationLicenseList();
            OleDbDataReader oDr;
            string sTemp = string.Empty;
            string sApplication = string.Empty;
            Int64 lTicks = 0;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL.Append(" SELECT * from ENTITIES ");
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);

            while (oDr.Read())
            {
                oWorkstationLicense = new WorkstationLicense();
                // Column 0 is decrypted, turned back into a tick count by DescriptionToLong, and
                // used as DateTime ticks. new DateTime throws ArgumentOutOfRangeException if the
                // count is outside DateTime's range.
                sApplication = oDr[0].ToString();
                sApplication = SecurityUtilities.Decrypt(sApplication);
                lTicks = SecurityUtilities.DescriptionToLong(sApplication);
                oWorkstationLicense.dKeyDate = new DateTime(lTicks);
                // Column 1 is decrypted into the workstation name. Any further columns are not
                // read.
                sTemp = oDr[1].ToString();
                sTemp = SecurityUtilities.Decrypt(sTemp);
                oWorkstationLicense.sWorkstationName = sTemp;
                oWorkstationLicenseList.Add(oWorkstationLicense);
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return oWorkstationLicenseList;
        }

        /// <summary>
        /// Checks that a license with the given ticks is stored in the db
        /// </summary>
        /// <param name="lLicenseTicks">The license ticks</param>
        /// <param name="sWorkstationID">The workstation</param>
        /// <returns>Whether the license was found</returns>
        public bool LicenseObtain(Int64 lLicenseTicks, string sWorkstationID)
        {
            StringBuilder sSQL = new StringBuilder();
            String sApp = String.Empty;
            String sWorkstation = String.Empty;
            string sTemp = String.Empty;
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            OleDbDataReader oDr;
            Int64 lTicks = 0;
            bool flgSuccess = false;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // The lookup compares ciphertext: the ticks are encoded and encrypted the same way
            // WorkstationRegister stores them. A row can match only if Encrypt returns the same
            // output for the same input.
            sSQL.Append(" SELECT * from ENTITIES WHERE VALUE1=@VALUE1");
            sTemp = SecurityUtilities.NumberToDescription(lLicenseTicks);
            sTemp = SecurityUtilities.Encrypt(sTemp);
            oParms.Add(DBDataHelper.CreateParm("@VALUE1",sTemp));

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            if (oDr.Read())
            {
                // Only the first matching row is decoded. Its tick count is compared with the
                // requested value after the reader is closed.
                sApp = oDr[0].ToString();
                sApp = SecurityUtilities.Decrypt(sApp);
                lTicks = SecurityUtilities.DescriptionToLong(sApp);
                    
                sWorkstation = oDr[1].ToString();
                sWorkstation = SecurityUtilities.Decrypt(sWorkstation);
            }

            // With no matching row lTicks stays 0, so the comparison that follows succeeds only
            // when lLicenseTicks is 0 as well.
            DBDataHelper.CloseDR(moCommand, oDr);

            // Verified
            if (lTicks == lLicenseTicks)
                flgSuccess = true;
            
            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return flgSuccess;
        }

        /// <summary>
        /// Stores a key in the db
        /// </summary>
        /// <param name="sKeyText">The license key text</param>
        /// <returns>Success</returns>
        public bool LicenseRegister(string sKeyText)
        {
            bool flgSuccess = false;
            string[] sParts;
            string sBegin = string.Empty;
            string sEnd = string.Empty;
            string sSerial = string.Empty;
            StringBuilder sSQL = null; ;
            List<OleDbParameter> oParms = null;
            int iRowsAffected = 0;
            DateTime dtTime = DateTime.MinValue;
            
            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sParts = sKeyText.Split("\n".ToCharArray());
            sBegin = sParts[1];
            // Replace removes every occurrence of each part anywhere in the text, not only on its
            // own line.
            sKeyText = sKeyText.Replace(sBegin, "");
            sEnd = sParts[2];
            sKeyText = sKeyText.Replace(sEnd, "");
            sSerial = sParts[3];
            sKeyText = sKeyText.Replace(sSerial, "");

            // The BEGIN LICENSE and END LICENSE markers are removed, and the remaining text is
            // passed to LicenseStringUnformat.
            sKeyText = sKeyText.Replace("BEGIN LICENSE", "");
            sKeyText = sKeyText.Replace("END LICENSE", "");

            sKeyText = SecurityUtilities.LicenseStringUnformat(sKeyText);

                // Create the SQL
                sSQL = new StringBuilder();
                // Update then insert again: the UPDATE has no WHERE clause and rewrites every
                // LICENSEINFO row. An empty table gets one inserted row instead.
                sSQL.Append(" UPDATE LICENSEINFO SET ");
                sSQL.Append("     SerialNumber=@SERIAL,    ");
                sSQL.Append("     LicenseData=@LICENSEDATA ");

                oParms = new List<OleDbParameter>();
                oParms.Add(DBDataHelper.CreateParm("@SERIAL", sSerial));
                oParms.Add(DBDataHelper.CreateParm("@LICENSEDATA", sKeyText));

            iRowsAffected = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
            if (iRowsAffected == 0)
            {
                sSQL = new StringBuilder();
                sSQL.Append("INSERT INTO LICENSEINFO (SerialNumber,LicenseData) VALUES (@SERIAL,@LICENSEDATA)");
                oParms = new List<OleDbParameter>();
                oParms.Add(DBDataHelper.CreateParm("@SERIAL", sSerial));
                oParms.Add(DBDataHelper.CreateParm("@LICENSEDATA", sKeyText));

                iRowsAffected = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
            }

            flgSuccess = (iRowsAffected > 0);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return flgSuccess;
        }

        /// <summary>
        /// Gets the latest license from the db
        /// </summary>
        /// <returns>the license</returns>
        public SerialKeyLicense LicenseRead()
        {
            SerialKeyLicense oLicense = null;
            string sSerial = string.Empty;
            string sLicenseData = string.Empty;
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sSQL.Append(" SELECT * from LicenseInfo ");
                    
            // Grab the cursor
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);
            // Only the first LICENSEINFO row is used. With no row the method returns null.
            if (oDr.Read())
            {
                sSerial = oDr["SerialNumber"].ToString();
                sLicenseData = oDr["LicenseData"].ToString();
                // StringToLicense decrypts and parses the stored data. The serial number comes
                // from its own column and is set afterwards.
                oLicense = StringToLicense(sLicenseData);
                if (oLicense != null)
                    oLicense.sSerialNumber = sSerial;
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return oLicense;
        }
        
        /// <summary>
        /// Turns stored license data into a SerialKeyLicense. It decrypts the text, parses it as
        /// XML, and reads the company, product type and workstation count from children of the
        /// first top-level node.
        /// </summary>
        private SerialKeyLicense StringToLicense(string sKeyText)
        {
            int iCount = 0;
            XmlDocument oXML = null;
            XmlNode oTop = null;
            SerialKeyLicense oLicense = new SerialKeyLicense();

            sKeyText = SecurityUtilities.Decrypt(sKeyText);

            oXML = new XmlDocument();
            // Clearing XmlResolver stops LoadXml from resolving external entities or DTDs.
            oXML.XmlResolver = null;
            oXML.LoadXml(sKeyText);
            // ChildNodes[0] is simply the document's first node, so an XML declaration or comment
            // placed first would become oTop instead of the license element.
            oTop = oXML.ChildNodes[0];

            // SelectSingleNode returns null for an element that is not there, and reading
            // InnerText then throws NullReferenceException.
            oLicense.sLicenseCompanyName = oTop.SelectSingleNode("LICENSECOMPANYINFO").InnerText;
            string sProduct = oTop.SelectSingleNode("LICENSEPRODUCTTYPE").InnerText;

            // Product names must match exactly, including case. Any other text, such as "Pro",
            // gives Invalid.
            switch (sProduct)
            {
                case "BASIC":
                    oLicense.eLicenseProductType = Constants.ProductType.Basic;
                    break;

                case "PRO":
                    oLicense.eLicenseProductType = Constants.ProductType.Professional;
                    break;

                case "ENTERPRISE":
                    oLicense.eLicenseProductType = Constants.ProductType.Enterprise;
                    break;

                default:
                    oLicense.eLicenseProductType = Constants.ProductType.Invalid;
                    break;
            }

            // An unparsable count leaves iCount at 0.
            int.TryParse(oTop.SelectSingleNode("LICENSEWORKSTATIONCOUNT").InnerText, out iCount);
            oLicense.iLicenseWorkstationCount = iCount;


            return oLicense;
        }
        #endregion
        #region WorkstationReguster Methods
        /// <summary>
        /// Stores A Workstation key in the db
        /// </summary>
        /// <param name="lLicenseTicks">The license ticks</param>
        /// <param name="sWorkstationID">The workstation</param>
        /// <returns>Success</returns>
        public bool WorkstationRegister(Int64 lLicenseTicks, string sWorkstationID)
        {
            StringBuilder sSQL = new StringBuilder();
            string sApp = string.Empty;
            string sWorkstation = string.Empty;
            string sTemp = string.Empty;
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            int iRowsAffected;
            OleDbDataReader oDr;
            int iCount = 0;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // The license ticks are encoded and encrypted into the VALUE1 form used by every
            // ENTITIES lookup in this class.
            sApp = SecurityUtilities.NumberToDescription(lLicenseTicks);
            sApp = SecurityUtilities.Encrypt(sApp);

            sSQL = new StringBuilder();
            // Checks whether any row already holds these license ticks, whatever workstation it
            // names.
            sSQL.Append("Select Count(*) from ENTITIES Where VALUE1=@WORKSTATION");
            oParms = new List<OleDbParameter>();
            oParms.Add(DBDataHelper.CreateParm("@WORKSTATION", sApp));
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);
            if (oDr.Read())
            {
                iCount = (int)oDr[0];
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            // Only the first registration for a given tick value is stored. A later call with the
            // same ticks for another workstation inserts nothing and still returns true.
            if (iCount == 0)
            {
                sSQL = new StringBuilder();
                sSQL.Append(" Insert into ENTITIES ( ");
                sSQL.Append(" VALUE1, VALUE2, VALUE3 )");
                sSQL.Append(" Values (@VALUE1, @VALUE2, @VALUE3) ");

                oParms = new List<OleDbParameter>();
                oParms.Add(DBDataHelper.CreateParm("@VALUE1", sApp));
                // VALUE2 holds the encrypted workstation ID and VALUE3 the encrypted time of
                // registration in ticks.
                sApp = SecurityUtilities.Encrypt(sWorkstationID);
                oParms.Add(DBDataHelper.CreateParm("@VALUE2", sApp));
                sTemp = SecurityUtilities.NumberToDescription(DateTime.Now.Ticks);
                sTemp = SecurityUtilities.Encrypt(sTemp);
                oParms.Add(DBDataHelper.CreateParm("@VALUE3", sTemp));

                iRowsAffected = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return true;
        }

        /// <summary>
        /// Deletes ENTITIES rows whose encrypted ticks and encrypted workstation both match, and
        /// returns true when at least one row was removed.
        /// </summary>
        public bool WorkstationRemove(Int64 lLicenseTicks, string sWorkstationID)
        {
            StringBuilder sSQL = new StringBuilder();
            string sApp = string.Empty;
            string sWorkstation = string.Empty;
            int iRowsAffected;
            List<OleDbParameter> oParms = null;
            DateTime dtTime = DateTime.MinValue;
            
            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);
            sApp = SecurityUtilities.NumberToDescription(lLicenseTicks);
            sApp = SecurityUtilities.Encrypt(sApp);

            sSQL.Append(" Delete from ENTITIES Where VALUE1=@VALUE1 and");
            sSQL.Append(" VALUE2=@VALUE2");

            oParms = new List<OleDbParameter>();
            oParms.Add(DBDataHelper.CreateParm("@VALUE1", sApp));
            // The workstation ID is encrypted the same way as at registration, so the two
            // ciphertexts compare equal.
            sWorkstation = SecurityUtilities.Encrypt(sWorkstationID);
            oParms.Add(DBDataHelper.CreateParm("@VALUE2", sWorkstation));
        
            iRowsAffected = DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return(iRowsAffected > 0);
        }

        /// <summary>
        /// Returns true when a row exists whose encrypted ticks and encrypted workstation both
        /// match the arguments.
        /// </summary>
        public bool WorkstationRegisted(Int64 lLicenseTicks, string sWorkstationID)
        {
            StringBuilder sSQL = new StringBuilder();
            string sApp = string.Empty;
            string sWorkstation = string.Empty;
            List<OleDbParameter> oParms = null;
            DateTime dtTime = DateTime.MinValue;
            OleDbDataReader oDr = null;
            bool flgSuccess = false;
            string sTemp;
            string sTemp2;
            Int64 lTicks;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            sApp = SecurityUtilities.NumberToDescription(lLicenseTicks);
            sApp = SecurityUtilities.Encrypt(sApp);
            sSQL.Append(" Select * from ENTITIES Where VALUE1=@VALUE1 and VALUE2=@VALUE2");

            oParms = new List<OleDbParameter>();
            oParms.Add(DBDataHelper.CreateParm("@VALUE1", sApp));
            sWorkstation = SecurityUtilities.Encrypt(sWorkstationID);
            oParms.Add(DBDataHelper.CreateParm("@VALUE2", sWorkstation));

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            if (oDr.Read())
            {
                sTemp = string.Empty;
                sTemp2 = string.Empty;

                sTemp = oDr[0].ToString();
                sTemp = SecurityUtilities.Decrypt(sTemp);
                lTicks = SecurityUtilities.DescriptionToLong(sTemp);

                sTemp2 = oDr[1].ToString();
                sTemp2 = SecurityUtilities.Decrypt(sTemp2);

                flgSuccess =  true;
            }

            DBDataHelper.CloseDR(moCommand, oDr);
            
            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return flgSuccess;
        }
        #endregion
        #region Locking Functions

        /// <summary>
        /// Reads the first LockInfo row as the current lock, or returns null when the table is
        /// empty. It does not check whether that lock has expired.
        /// </summary>
        public WorkStationLock LockCheck()
        {
            StringBuilder oSQL;
            OleDbDataReader oDr;
            DateTime dtTime = DateTime.MinValue;
            WorkStationLock oLock = null;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            oSQL = new StringBuilder();
            oSQL.Append(" SELECT * from LockInfo ");
            oDr = DBDataHelper.OpenDR(moCommand, moDB, oSQL, null);
            if (oDr.Read())
            {
                oLock = new WorkStationLock();
                oLock.sWorkstationName = oDr["LockWorkstation"].ToString();
                // The DateTime cast throws InvalidCastException if LockRelease is null.
                oLock.dLockRelease = (DateTime)oDr["LockRelease"];
            }

            DBDataHelper.CloseDR(moCommand, oDr);

            return oLock;
        }

        /// <summary>
        /// Grants the single shared lock to sWorkstationID for 30 minutes. A lock already held by
        /// the same workstation is extended; one held by another workstation is taken over only
        /// once its release time has passed. With no lock row, a new one is inserted. A live lock
        /// held elsewhere returns false, and nothing is written.
        /// </summary>
        public bool LockObtain(string sWorkstationID)
        {
            StringBuilder oSQL;
            bool flgSuccess = false;
            DateTime dtTime = DateTime.MinValue;
            List<OleDbParameter> oParms = null;
            DateTime dtLockRelease = DateTime.MinValue;
            WorkStationLock oLock = null;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // The release time is 30 minutes from now. For example, a lock taken at 10:05 holds
            // until 10:35 unless it is renewed.
            dtLockRelease = DateTime.Now.AddMinutes(30);
            oLock = LockCheck();

            if (oLock != null)
            {
                //You own it. Update the release
                if (oLock.sWorkstationName == sWorkstationID)
                {
                    flgSuccess = true;

                    oSQL = new StringBuilder();
                    // The update has no WHERE clause, so it applies to every LockInfo row. Only
                    // the release time changes, because the owner is already this workstation.
                    oSQL.Append("UPDATE LockInfo Set LockRelease=@LockRelease");
                    oParms = new List<OleDbParameter>();
                    oParms.Add(DBDataHelper.CreateParm("@LockRelease", dtLockRelease));

                    DBDataHelper.ExecuteSQL(moCommand, moDB, oSQL, oParms);
                }

                //You don't own it, but the old lock is not valid 
                else if (oLock.dLockRelease < DateTime.Now)
                {
                    // Reached when another workstation's lock has passed its release time, for
                    // example a lock released at 10:00 checked at 10:05. Ownership and the new
                    // release time are written together. A lock still live until 10:30 skips both
                    // branches, and the method returns false.
                    flgSuccess = true;

                    oSQL = new StringBuilder();
                    oSQL.Append("UPDATE LockInfo Set LockRelease=@LockRelease, LockWorkstation=@LockWorkstation");
                    oParms = new List<OleDbParameter>();
                    oParms.Add(DBDataHelper.CreateParm("@LockRelease", dtLockRelease));
                    oParms.Add(DBDataHelper.CreateParm("@LockWorkstation", sWorkstationID));

                    DBDataHelper.ExecuteSQL(moCommand, moDB, oSQL, oParms);
                }
            }

            // Nobody Owns it. Take the lock
            else
            {
                // No LockInfo row exists, so the first one is inserted for this workstation.
                flgSuccess = true;

                oSQL = new StringBuilder();
                oSQL.Append("Insert Into LockInfo (LockRelease, LockWorkstation) Values (@LockRelease, @LockWorkstation)");
                oParms = new List<OleDbParameter>();
                oParms.Add(DBDataHelper.CreateParm("@LockRelease", dtLockRelease));
                oParms.Add(DBDataHelper.CreateParm("@LockWorkstation", sWorkstationID));

                DBDataHelper.ExecuteSQL(moCommand, moDB, oSQL, oParms);
            }

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return flgSuccess;
        }

        #endregion

        #region User Methods
        /// <summary>
        /// Gets a user by id
        /// </summary>
        /// <param name="gUserID">The user id</param>
        /// <returns>The user</returns>
        public User UserGet(Guid gUserID)
        {
            StringBuilder sSQL = new StringBuilder();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            OleDbDataReader oDr;
            User oReturn = null;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // There is no Deleted filter, so a soft-deleted user can still be read by ID. The
            // result is null when no row matches.
            sSQL.Append(" SELECT * from Users WHERE UserID=@UserID");
            oParms.Add(DBDataHelper.CreateParm("@UserID",gUserID));
            
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);
            if (oDr.Read())
            {
                oReturn = UserRead(oDr);
            }
            DBDataHelper.CloseDR(moCommand, oDr);


            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return oReturn;

        }

        /// <summary>
        /// Gets all users that are not deleted
        /// </summary>
        /// <returns>The list of users</returns>
        public UserList UserListGet()
        {
            StringBuilder sSQL = new StringBuilder();
            OleDbDataReader oDr;
            UserList oList = new UserList();
            User oUser = null;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Only users who are not soft-deleted.
            sSQL.Append(" SELECT * from Users WHERE Deleted=false");

            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, null);
            while (oDr.Read())
            {
                oUser = UserRead(oDr);
                oList.Add(oUser);
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return oList;



        }


        /// <summary>
        /// Enter a new user into the system or updates an old one
        /// </summary>
        /// <param name="oUser">The user</param>
        /// <returns>Success</returns>
        public bool UserPut(User oUser, Guid gModUserID)
        {
            StringBuilder sSQL = new StringBuilder();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            string sHash = string.Empty;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            oParms.Add(DBDataHelper.CreateParm("@LOGIN", oUser.sLogin));
            oParms.Add(DBDataHelper.CreateParm("@FIRSTNAME", oUser.oName.sFirstName));
            oParms.Add(DBDataHelper.CreateParm("@MIDDLENAME", oUser.oName.sMI));
            oParms.Add(DBDataHelper.CreateParm("@LASTNAME", oUser.oName.sLastName));
            
            // A non-empty sPassword is hashed and stored. An empty one on an existing user leaves
            // PasswordHash untouched. An empty one on a new user stores an empty hash, which never
            // equals a computed hash, so that login cannot pass LoginValidate until a password is
            // set.
            if (oUser.sPassword.Length > 0)
            {
                sHash = GetPasswordHash(oUser.sPassword);
                oParms.Add(DBDataHelper.CreateParm("@PASSWORDHASH", sHash));
            }
            else if (oUser.gUserID == Guid.Empty)
            {
                // sHash is still empty here. Adding it keeps the insert's parameter count equal to
                // its placeholder count.
                oParms.Add(DBDataHelper.CreateParm("@PASSWORDHASH", sHash));
            }
            
            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));

            if (oUser.gUserID != Guid.Empty)
            {
                // Create some SQL for an update
                sSQL.Append(" Update Users set ");
                sSQL.Append(" Login=@LOGIN, ");
                sSQL.Append(" FirstName=@FIRSTNAME, ");
                sSQL.Append(" MiddleName=@MIDDLENAME, ");
                sSQL.Append(" LastName=@LASTNAME, ");
                // The PasswordHash clause is appended under the same condition as its parameter,
                // which keeps parameters and placeholders in step.
                if (oUser.sPassword.Length > 0)
                {
                    sSQL.Append(" PasswordHash=@PASSWORDHASH, ");
                }
                sSQL.Append(" ModifyDate=@MODDATE, ");
                sSQL.Append(" ModifiedBy=@MODUSER ");
                sSQL.Append(" where USERID=@USERID ");
                oParms.Add(DBDataHelper.CreateParm("@USERID", oUser.gUserID));

            }
            else
            {
                sSQL.Append(" INSERT into Users ");
                sSQL.Append(" (Login, FirstName, MiddleName, LastName, PasswordHash,");
                sSQL.Append(" ModifyDate, ModifiedBy, CreatedDate, CreatedBy) ");
                sSQL.Append(" VALUES ");
                sSQL.Append(" (@LOGIN,@FIRSTNAME,@MIDDLENAME, @LASTNAME, @PASSWORDHASH, ");
                sSQL.Append(" @MODDATE,@MODUSER,@CREATEDATE, @CREATEUSER) ");
                oParms.Add(DBDataHelper.CreateParm("@CREATEDATE", DateTime.Now));
                oParms.Add(DBDataHelper.CreateParm("@CREATEUSER", gModUserID));
            }

            // The row count is not checked, so the method returns true either way.
            DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return true;
        }

        /// <summary>
        /// Marks the user as delete
        /// </summary>
        /// <param name="oUser">The user</param>
        /// <param name="gModUserID">The user who is dleteing the recordd</param>
        /// <returns>success</returns>
        public bool UserDelete(User oUser, Guid gModUserID)
        {
            StringBuilder sSQL = new StringBuilder();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);


            // Soft delete: the user row is flagged and given audit values. The method always
            // returns true.
            sSQL.Append(" Update Users set ");
            sSQL.Append(" Deleted=true, ");
            sSQL.Append(" ModifyDate=@MODDATE, ");
            sSQL.Append(" ModifiedBy=@MODUSER ");
            sSQL.Append(" where USERID=@USERID ");
        
            oParms.Add(DBDataHelper.CreateParm("@MODDATE", DateTime.Now));
            oParms.Add(DBDataHelper.CreateParm("@MODUSER", gModUserID));
            oParms.Add(DBDataHelper.CreateParm("@USERID", oUser.gUserID));

            DBDataHelper.ExecuteSQL(moCommand, moDB, sSQL, oParms);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return true;
        }

        /// <summary>
        /// Validates the login for the User
        /// </summary>
        /// <param name="sUserName">The username</param>
        /// <param name="sPassword">The users password</param>
        /// <returns>Success</returns>
        public bool LoginValidate(string sUserName, string sPassword, out string sMessage, out Guid gUserID)
        {
            StringBuilder sSQL = new StringBuilder();
            List<OleDbParameter> oParms = new List<OleDbParameter>();
            OleDbDataReader oDr;
            string sHash = string.Empty;
            string sHashDB = string.Empty;
            bool flgSuccess = false;
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // Looks the user up by login text only. If several rows share the login, the first one
            // read is used.
            sSQL.Append(" Select UserID, PasswordHash from Users Where Login=@USERNAME ");
            oParms.Add(DBDataHelper.CreateParm("@USERNAME", sUserName));
            oDr = DBDataHelper.OpenDR(moCommand, moDB, sSQL, oParms);

            if (oDr.Read())
            {
                // The supplied password is hashed the same way as in UserPut and compared as text
                // with the stored hash.
                sHash = GetPasswordHash(sPassword);
                sHashDB = oDr["PASSWORDHASH"].ToString();
                if (sHash == sHashDB)
                {
                    gUserID = (Guid)oDr["USERID"];
                    flgSuccess = true;
                    sMessage = "";
                }
                else
                {
                    gUserID = Guid.Empty;
                    flgSuccess = false;
                    // Different messages for a wrong password and an unknown login. gUserID is
                    // Guid.Empty on either failure.
                    sMessage = "* The password is not valid for this staff member";
                }
            }
            else
            {
                gUserID = Guid.Empty;
                flgSuccess = false;
                sMessage = "* The login is not in the list of valid staff members";
            }
            DBDataHelper.CloseDR(moCommand, oDr);

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return flgSuccess;
        }

        /// <summary>
        /// Reads a user from the reader
        /// </summary>
        /// <param name="oDR">The reader</param>
        /// <returns>The user</returns>
        public User UserRead(OleDbDataReader oDR)
        {
            User oUser = new User();
            DateTime dtTime = DateTime.MinValue;

            if (mflgDebug) DBDataHelper.LogStart(new StackFrame(), ref dtTime);

            // The direct cast requires UserID to come back as a GUID value. The PasswordHash
            // column is not read into the User.
            oUser.gUserID = (Guid)oDR["UserID"];
            oUser.sLogin = oDR["Login"].ToString();
            oUser.oName.sFirstName = oDR["FirstName"].ToString();
            oUser.oName.sMI = oDR["MiddleName"].ToString();
            oUser.oName.sLastName = oDR["LastName"].ToString();

            if (mflgDebug) DBDataHelper.LogEnd(new StackFrame(), ref dtTime);

            return oUser;
        }

        /// <summary>
        /// Generates a password hash
        /// </summary>
        /// <param name="sPassword">Password to generate has from</param>
        /// <returns>string</returns>
        private string GetPasswordHash(string sPassword)
        {
            string sHash = string.Empty;

            using (HashAlgorithm hasher = new SHA1Managed())
            {
                // Encoding.Default depends on the runtime and system settings. The same password
                // can therefore give different bytes, and a different hash, on machines with
                // different default encodings.
                byte[] arrPasswordText = Encoding.Default.GetBytes(sPassword);
                byte[] arrHash = hasher.ComputeHash(arrPasswordText);

                // convert binary data to a printable string
                sHash = BitConverter.ToString(arrHash);
            }
            // BitConverter.ToString writes uppercase hex pairs joined by hyphens. The 20-byte
            // SHA-1 digest becomes 40 hex digits plus 19 hyphens, 59 characters in all, which is
            // the form stored in PasswordHash and compared by LoginValidate.
            return sHash;
        }
        #endregion
    }

}
