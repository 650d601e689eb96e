using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

using GalneTix.Entities;

namespace GalneTix.Data
{
    /// <summary>
    /// Part of Database Layer.  Knows how to select/update/delete/insert
    /// based on passed in parameters.  Generic Helper class does not create
    /// connection to database.  Utilizes StringBuilder for SQL Queries.
    /// </summary>
    public class DBDataHelper
    {
        /// <summary>
        /// Helper method for using an open connection and runs a select statement.
        /// Can accept parameters for use in a parameterized query.  Otherwise set
        /// oParameters to null when not needed.
        /// </summary>
        /// <param name="oDbCommand"></param>
        /// <param name="oDBConnection"></param>
        /// <param name="oSBSQL"></param>
        /// <param name="oParameters"></param>
        /// <returns></returns>
        public static OleDbDataReader OpenDR(OleDbCommand oDbCommand, OleDbConnection oDBConnection, StringBuilder oSBSQL, System.Collections.Generic.List<OleDbParameter> oParameters)
        {

            // lets create our command when the caller has none
            if (oDbCommand == null) oDbCommand = new OleDbCommand();
            oDbCommand.CommandText = oSBSQL.ToString();
            if (oDbCommand.Connection == null)
            {
                // An existing connection on the command wins. The passed connection is only used
                // when the command has none.
                oDbCommand.Connection = oDBConnection;
            }                         

            // add in any parameters passed in to the collection
            oDbCommand.Parameters.Clear();
            if (oParameters != null)
            {
                // Parameters are added in list order. OLE DB binds text-command parameters by
                // position, so the order must match the placeholders in the SQL.
                foreach (OleDbParameter oParm in oParameters)
                {
                    oDbCommand.Parameters.Add(oParm);
                }
            }

            // The reader is returned still open and the command is not disposed here. The caller
            // ends both through CloseDR.
            try 
            { 
                // run the query
                return oDbCommand.ExecuteReader();
            } 
            catch(Exception ex) 
            { 
                // The error text carries the SQL twice, once from the builder and once from the
                // command. They only differ if the command text was changed after assignment.
                StringBuilder sbError = new StringBuilder();
                sbError.Append("----------------------");
                sbError.Append(Environment.NewLine);
                sbError.Append(ex.Message);
                sbError.Append(Environment.NewLine);
                sbError.Append(oSBSQL.ToString());
                sbError.Append(Environment.NewLine);
                sbError.Append(oDbCommand.CommandText);
                sbError.Append(Environment.NewLine);
                sbError.Append("----------------------");
                sbError.Append(Environment.NewLine);
                // StringBuilder.Append(object) writes nothing for a null value, so a null
                // parameter shows as "name:" with an empty value.
                if(oParameters != null)
                {
                    sbError.Append("(");
                    foreach(OleDbParameter oParm in oParameters)
                    {                            
                        sbError.Append(oParm.ParameterName);
                        sbError.Append(":");
                        sbError.Append(oParm.Value);
                        sbError.Append(Environment.NewLine);
                    }
                    sbError.Append(")");
                }
                Debug.WriteLine("Error calling OpenDR: " + sbError.ToString());
                // The thrown message carries the SQL text and parameter values, so the caller's
                // log shows exactly what ran.
                throw new Exception("Error calling OpenDR: " + sbError.ToString());
            } 
        }

        /// <summary>
        /// Logging method for noting the start time of a Database call.
        /// </summary>
        /// <param name="oStackFrame">StackFrame where the output will reside.</param>
        /// <param name="dStart">DateTime that will hold the start time.</param>
        public static void LogStart(StackFrame oStackFrame, ref DateTime dStart)
        {
            dStart = DateTime.Now;
            // The trace label is the reflected type name and method name joined by a backslash,
            // for example "DBEngine\UserGet".
            String sClass = oStackFrame.GetMethod().ReflectedType.Name + "\\" + oStackFrame.GetMethod().Name;
            // The "T" format is the long time pattern of the current culture, so the printed time
            // looks different from machine to machine.
            Trace.WriteLine(dStart.ToString("T") + " " + sClass + " start");
        }

        /// <summary>
        /// Logging method for noting the end time of a Database call.
        /// </summary>
        /// <param name="oStackFrame">StackFrame where the output will reside.</param>
        /// <param name="dStart">DateTime holding the start time.  Will clear the DateTime.</param>
        public static void LogEnd(StackFrame oStackFrame, ref DateTime dStart)
        {
            TimeSpan ts;
            DateTime dEnd;

            String sClass = oStackFrame.GetMethod().ReflectedType.Name + "\\" + oStackFrame.GetMethod().Name;
            dEnd = DateTime.Now;
            ts = dEnd - dStart;
            // Whole seconds in all, then the milliseconds: a call lasting 1 min 2.5 s prints
            // "62s 500ms".
            Trace.WriteLine(dEnd.ToString("T") + " " + sClass + " (" + ((int)ts.TotalSeconds).ToString() + "s " + ts.Milliseconds.ToString() + "ms) ended");
            // The start time is reset after each use, so the next timed call needs a fresh
            // LogStart.
            dStart = DateTime.MinValue;
        }

        /// <summary>
        /// Helper method for closing an open connection and cleaning up. 
        /// </summary>
        /// <param name="oDbCommand"></param>
        /// <param name="oDR"></param>
        public static void CloseDR(OleDbCommand oDbCommand, OleDbDataReader oDR)
        {
            // The reader is closed before its command is disposed, and the connection is left open
            // for the caller.
            oDR.Close();
            oDbCommand.Dispose();
        }

        /// <summary>
        /// Helper method for running an insert statement.
        /// Can accept parameters for use in a parameterized query.  Otherwise set
        /// oParameters to null when not needed.
        /// </summary>
        /// <param name="oDbCommand"></param>
        /// <param name="oDBConnection"></param>
        /// <param name="oSBSQL"></param>
        /// <param name="oParameters"></param>
        /// <returns></returns>
        public static int InsertSQL(OleDbCommand oDbCommand, OleDbConnection oDBConnection, StringBuilder oSBSQL, List<OleDbParameter> oParameters)
        {
            int iReturnVal;

            // add in any parameters passed in to the collection
            oDbCommand.Parameters.Clear();
            if (oParameters != null)
            {
                foreach (OleDbParameter oParm in oParameters)
                {
                    // Parameters are added in list order, which must match the placeholder
                    // positions in the SQL.
                    oDbCommand.Parameters.Add(oParm);
                }
            }

            oDbCommand.CommandText = oSBSQL.ToString();
            if (oDbCommand.Connection == null)
            {
                // The passed connection is only used when the command has none, so the identity
                // query follows whichever connection ran the insert.
                oDbCommand.Connection = oDBConnection;
            }

            try 
            { 
                // run the query

                oDbCommand.ExecuteNonQuery();

                // The identity query reuses this command, so it runs on the same connection right
                // after the insert. @@IDENTITY is tracked per connection, so it must come straight
                // after the insert and never go through another connection.
                oDbCommand.CommandText = "SELECT @@IDENTITY";
                // If the scalar is DBNull, ToString gives an empty string and int.Parse throws.
                // The catch below then reports it as an insert failure.
                iReturnVal = int.Parse(oDbCommand.ExecuteScalar().ToString());

                // The command is disposed only on the success path. On failure it is left to the
                // caller.
                oDbCommand.Dispose();
            } 
            catch(Exception ex) 
            { 
                Debug.WriteLine("----------------------");
                Debug.WriteLine(ex.Message);
                Debug.WriteLine(oSBSQL.ToString());
                Debug.WriteLine(oDbCommand.CommandText);
                Debug.WriteLine("----------------------");
                throw new Exception("Error calling InsertSQL: " + ex.Message + " | " + oSBSQL.ToString());
            }

            return iReturnVal;

        }

        /// <summary>
        /// Helper method for using an open connection with
        /// SQL Commands like Update.
        /// Can accept parameters for use in a parameterized query.  Otherwise set
        /// oParameters to null when not needed.
        /// </summary>
        /// <param name="oDbCommand"></param>
        /// <param name="oDBConnection"></param>
        /// <param name="oSBSQL"></param>
        /// <param name="oParameters"></param>
        public static int ExecuteSQL(OleDbCommand oDbCommand, OleDbConnection oDBConnection, StringBuilder oSBSQL, List<OleDbParameter> oParameters)
        {
            int iReturnVal = -1;

            // Parameters are only cleared when a list is passed. With null, whatever parameters
            // the command already holds stay in place and go to the query.
            if (oParameters != null)
            {
                // add in any parameters passed in to the collection
                oDbCommand.Parameters.Clear();
                foreach (OleDbParameter oParm in oParameters)
                {
                    oDbCommand.Parameters.Add(oParm);
                }
            }            

            oDbCommand.CommandText = oSBSQL.ToString();

            if (oDbCommand.Connection == null)
            {
                oDbCommand.Connection = oDBConnection;
            }

            try 
            { 
                // run the query                
                iReturnVal = oDbCommand.ExecuteNonQuery();                                
                // The command is disposed only when the statement succeeds.
                oDbCommand.Dispose();
            } 
            catch(Exception ex) 
            { 
                StringBuilder sbError = new StringBuilder();
                sbError.Append("----------------------");
                sbError.Append(Environment.NewLine);
                sbError.Append(ex.Message);
                sbError.Append(Environment.NewLine);
                sbError.Append(oSBSQL.ToString());
                sbError.Append(Environment.NewLine);
                sbError.Append(oDbCommand.CommandText);
                sbError.Append(Environment.NewLine);
                sbError.Append("----------------------");
                sbError.Append(Environment.NewLine);
                if(oParameters != null)
                {
                    sbError.Append("(");
                    foreach(OleDbParameter oParm in oParameters)
                    {                            
                        sbError.Append(oParm.ParameterName);
                        sbError.Append(":");
                        sbError.Append(oParm.Value);
                        sbError.Append(Environment.NewLine);
                    }
                    sbError.Append(")");
                }
                Debug.WriteLine("Error calling ExecuteSQL: " + sbError.ToString());
                throw new Exception("Error calling ExecuteSQL: " + sbError.ToString());
            } 

            return iReturnVal;
        }

        /// <summary>
        /// Helper method for using an open connection with
        /// SQL Commands like Update.
        /// Uses a TranActionStatement (oTransaction) so the call can be extended
        /// to more of a Business level.
        /// Can accept parameters for use in a parameterized query.  Otherwise set
        /// oParameters to null when not needed.
        /// </summary>
        /// <param name="oDbCommand"></param>
        /// <param name="oDBConnection"></param>
        /// <param name="oSBSQL"></param>
        /// <param name="oParameters"></param>
        /// <param name="oTransaction"></param>
        public static int ExecuteSQL(OleDbCommand oDbCommand, OleDbConnection oDBConnection, StringBuilder oSBSQL, List<OleDbParameter> oParameters, OleDbTransaction oTransaction)
        {
            int iReturnVal = -1;

            // As in the other overload, a null list leaves the command's existing parameters
            // untouched.
            if (oParameters != null)
            {
                // add in any parameters passed in to the collection
                oDbCommand.Parameters.Clear();
                foreach (OleDbParameter oParm in oParameters)
                {
                    oDbCommand.Parameters.Add(oParm);
                }
            }            

            oDbCommand.CommandText = oSBSQL.ToString();
            // The transaction is set before execution because a command on a connection with a
            // pending transaction has to carry that transaction. A null here runs the statement
            // outside any transaction.
            oDbCommand.Transaction = oTransaction;

            if (oDbCommand.Connection == null)
            {
                oDbCommand.Connection = oDBConnection;
            }
            
            try 
            { 
                // run the query                
                iReturnVal = oDbCommand.ExecuteNonQuery();                
                // The command is disposed only when the statement succeeds. Commit or rollback of
                // the transaction stays with the caller.
                oDbCommand.Dispose();                
            } 
            catch(Exception ex) 
            { 
                StringBuilder sbError = new StringBuilder();
                sbError.Append("----------------------");
                sbError.Append(Environment.NewLine);
                sbError.Append(ex.Message);
                sbError.Append(Environment.NewLine);
                sbError.Append(oSBSQL.ToString());
                sbError.Append(Environment.NewLine);
                sbError.Append(oDbCommand.CommandText);
                sbError.Append(Environment.NewLine);
                sbError.Append("----------------------");
                sbError.Append(Environment.NewLine);
                if(oParameters != null)
                {
                    sbError.Append("(");
                    foreach(OleDbParameter oParm in oParameters)
                    {                            
                        sbError.Append(oParm.ParameterName);
                        sbError.Append(":");
                        sbError.Append(oParm.Value);
                        sbError.Append(Environment.NewLine);
                    }
                    sbError.Append(")");
                }
                throw new Exception("Error calling ExecuteSQL: " + sbError.ToString());
            } 

            return iReturnVal;
        }

        /// <summary>
        /// Helper method for creating a OleDbParameter with an Integer.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="iInteger"></param>
        /// <returns></returns>
        public static OleDbParameter CreateParm(string sName, int iInteger)
        {
            // "@" is added here, so callers pass the bare name.
            OleDbParameter oParm = new OleDbParameter("@" + sName, OleDbType.Integer);
            oParm.Value = iInteger;
            return oParm;
        }

        /// <summary>
        /// Helper method for creating a OleDbParameter with an GUID.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="gGuid"></param>
        /// <returns></returns>
        public static OleDbParameter CreateParm(string sName, Guid gGuid)
        {
            OleDbParameter oParm = new OleDbParameter("@" + sName, OleDbType.Guid);
            oParm.Value = gGuid;
            return oParm;
        }

        /// <summary>
        /// Helper method for creating a OleDbParameter with a String of a certain length.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="sString"></param>
        /// <param name="iLength"></param>
        /// <returns></returns>
        public static OleDbParameter CreateParm(string sName, string sString, int iLength)
        {
            // The given length becomes the parameter size.
            OleDbParameter oParm = new OleDbParameter("@" + sName, OleDbType.VarChar, iLength);
            oParm.Value = sString;
            return oParm;
        }

        /// <summary>
        /// Helper method for creating a OleDbParameter with a String.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="sString"></param>
        /// <returns></returns>
        public static OleDbParameter CreateParm(string sName, string sString)
        {
            // With no length given, the size is inferred from the value.
            OleDbParameter oParm = new OleDbParameter("@" + sName, OleDbType.VarChar);
            oParm.Value = sString;
            return oParm;
        }

        /// <summary>
        /// Helper method for creating a OleDbParameter with a Double.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="dDouble"></param>
        /// <returns></returns>
        public static OleDbParameter CreateParm(string sName, double dDouble)
        {
            OleDbParameter oParm = new OleDbParameter("@" + sName, OleDbType.Double);
            oParm.Value = dDouble;
            return oParm;
        }

        /// <summary>
        /// Helper method for creating a OleDbParameter with a Constants.PaymentMethod.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="ePaymentType"></param>
        /// <returns></returns>
        public static OleDbParameter CreateParm(string sName, Constants.PaymentMethod ePaymentType)
        {
            OleDbParameter oParm = new OleDbParameter("@" + sName, OleDbType.Integer);
            // The enum is stored as its integer value, so the numbering of PaymentMethod must stay
            // stable once rows are written.
            oParm.Value = Convert.ToInt32(ePaymentType);
            return oParm;
        }

        /// <summary>
        /// Helper method for creating a OleDbParameter with a DateTime.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="dDate"></param>
        /// <returns></returns>
        public static OleDbParameter CreateParm(string sName, DateTime dDate)
        {
            // OleDbType.Date sends the full DateTime, time of day included.
            OleDbParameter oParm = new OleDbParameter("@" + sName, OleDbType.Date);
            oParm.Value = dDate;

            return oParm;
        }

        /// <summary>
        /// Helper method for getting the identity of an inserted record.
        /// </summary>
        /// <returns></returns>
        public static OleDbParameter CreateIDParm()
        {
            OleDbParameter oParm = new OleDbParameter();
            // The name follows the same "@" prefix convention as the CreateParm helpers.
            oParm.ParameterName = "@IDENTITY";
            // An output parameter gets its value only after the command has executed.
            oParm.Direction = ParameterDirection.Output;
            oParm.OleDbType = OleDbType.Integer;
            return oParm;
        }
    }
}
