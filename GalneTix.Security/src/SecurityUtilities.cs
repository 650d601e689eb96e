/*
 * Implements a reversible character-substitution cipher, a date-based serial-number check,
 * digit-word conversions and a license-block validator that joins them. IsValidKey takes a block
 * framed by BEGIN LICENSE and END LICENSE and removes the plain header lines and the layout. It
 * decrypts what is left, parses it as XML and checks its fields against those header lines. The
 * XML serial date and time are merged into one DateTime and checked by SerialNumberValidate
 * against the serial line. LicenseStringFormat and LicenseStringUnformat add and remove the block
 * layout, and every member is static.
 */
using System;
using System.Text;
using System.Xml;
namespace GalneTix.Security {
	public sealed class SecurityUtilities
	{
		/// <summary>
		/// Encrypt reads characters by their index in msSource and writes from msMap, and Decrypt
		/// does the reverse; both strings hold 44 characters, so the modulus in the two methods is
		/// the same.
		/// </summary>
		private const string msMap="P7OIUYARE6WQL4K8JH2GFSD3T0MNBVC195XZ=~_/<> :";
		private const string msSource="ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789=?&/<>: ";

		/// <summary>
		/// Inverts Encrypt: for each character at index i it finds its index q in msMap, computes
		/// (q - i) mod the alphabet length and emits msSource at that index; for example q=1, i=3
		/// gives -2, which becomes 42.
		/// </summary>
		public static string Decrypt(string sText){

			int i;
			int iPos;
			string sReturnValue=string.Empty;
			// Upper-casing lets lowercase input match the upper-case alphabets.
			sText=sText.ToUpper();
			for (i=0;i<=sText.Length-1;i++){
				iPos=((msMap.IndexOf(sText.Substring(i,1),0)-i)%msSource.Length);
				// C# % keeps the sign of the dividend, so a negative remainder is shifted back
				// into the 0..length-1 range.
				if (iPos<0) iPos=msSource.Length+iPos;
				sReturnValue=sReturnValue+msSource.Substring(iPos,1);
			}
			return sReturnValue;
		}

		/// <summary>
		/// Passes only if the serial splits into exactly six five-character groups and every
		/// non-zero digit of month, day, year, hour, minute and second, in that order, appears
		/// somewhere in the matching group.
		/// </summary>
		public static bool SerialNumberValidate(DateTime dSerialDate, string sSerial){
			StringBuilder oSerialNumber=new StringBuilder();
			string sSerialNumber=string.Empty;
			string[] asSerialParse;
			bool bReturnValue=true;
			string sTestNumber=string.Empty;

			// Repeated or leading hyphens add no empty groups because empty entries are dropped.
			asSerialParse=sSerial.Split("-".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);

			bReturnValue=(asSerialParse.Length==6);

			if (bReturnValue){
				bReturnValue=bReturnValue && (asSerialParse[0].Length==5);
				bReturnValue=bReturnValue && (asSerialParse[1].Length==5);
				bReturnValue=bReturnValue && (asSerialParse[2].Length==5);
				bReturnValue=bReturnValue && (asSerialParse[3].Length==5);
				bReturnValue=bReturnValue && (asSerialParse[4].Length==5);
				bReturnValue=bReturnValue && (asSerialParse[5].Length==5);
			}

			if (bReturnValue){
				//Month
				sTestNumber=dSerialDate.Month.ToString();
				// Zeros are removed, so a minute of 0 leaves an empty string and any group passes;
				// a month of 10 only needs a '1' in the first group.
				sTestNumber=sTestNumber.Replace("0","");
				for (int i=0;i<=sTestNumber.Length-1;i++){
					if (asSerialParse[0].IndexOf(sTestNumber.Substring(i,1))>-1){
						bReturnValue=bReturnValue;
					}
					else{
						bReturnValue=false;
					}
				}
			}

			if (bReturnValue){
				//Day
				sTestNumber=dSerialDate.Day.ToString();
				sTestNumber=sTestNumber.Replace("0","");
				for (int i=0;i<=sTestNumber.Length-1;i++){
					if (asSerialParse[1].IndexOf(sTestNumber.Substring(i,1))>-1){
						bReturnValue=bReturnValue;
					}
					else{
						bReturnValue=false;
					}
				}
			}

			if (bReturnValue){
				//Year
				sTestNumber=dSerialDate.Year.ToString();
				sTestNumber=sTestNumber.Replace("0","");
				for (int i=0;i<=sTestNumber.Length-1;i++){
					if (asSerialParse[2].IndexOf(sTestNumber.Substring(i,1))>-1){
						bReturnValue=bReturnValue;
					}
					else{
						bReturnValue=false;
					}
				}
			}

			if (bReturnValue){
				//Hour
				sTestNumber=dSerialDate.Hour.ToString();
				sTestNumber=sTestNumber.Replace("0","");
				for (int i=0;i<=sTestNumber.Length-1;i++){
					if (asSerialParse[3].IndexOf(sTestNumber.Substring(i,1))>-1){
						bReturnValue=bReturnValue;
					}
					else{
						bReturnValue=false;
					}
				}
			}

			if (bReturnValue){
				//Minute
				sTestNumber=dSerialDate.Minute.ToString();
				sTestNumber=sTestNumber.Replace("0","");
				for (int i=0;i<=sTestNumber.Length-1;i++){
					if (asSerialParse[4].IndexOf(sTestNumber.Substring(i,1))>-1){
						bReturnValue=bReturnValue;
					}
					else{
						bReturnValue=false;
					}
				}
			}

			if (bReturnValue){
				//Second
				sTestNumber=dSerialDate.Second.ToString();
				sTestNumber=sTestNumber.Replace("0","");
				for (int i=0;i<=sTestNumber.Length-1;i++){
					if (asSerialParse[5].IndexOf(sTestNumber.Substring(i,1))>-1){
						bReturnValue=bReturnValue;
					}
					else{
						bReturnValue=false;
					}
				}
			}
			return bReturnValue;
		}

		/// <summary>
		/// For the character at index i with position p in msSource, emits msMap[(p + i) mod
		/// length], so "AB" gives msMap[0] then msMap[2] and the same letter encodes differently at
		/// each position.
		/// </summary>
		public static string Encrypt(string sText){
			int i;
			int iPos;
			string sReturnValue=string.Empty;
			sText=sText.ToUpper();
			for (i=0;i<=sText.Length-1;i++){
				iPos=((msSource.IndexOf(sText.Substring(i,1))+i)%msMap.Length);
				sReturnValue=sReturnValue+msMap.Substring(iPos,1);
			}
			return sReturnValue;
		}

		/// <summary>
		/// Spells each decimal digit as an upper-case word with no separators; values below 10 get
		/// a leading zero, so 7 becomes "ZEROSEVEN".
		/// </summary>
		public static string NumberToDescription(int iNumber){
			string sDescription=string.Empty;
			string sNumber=string.Empty;

			if (iNumber<10){
				sNumber="0"+iNumber.ToString();
			}
			else{
				sNumber=iNumber.ToString();
			}

			for (int i=0;i<=sNumber.Length-1;i++){
				// Characters other than digits, such as the minus sign of a negative value, match
				// no case and add nothing.
				switch(sNumber.Substring(i,1)){
					case "0":sDescription+="ZERO";
						break;
					case "1":sDescription+="ONE";
						break;
					case "2":sDescription+="TWO";
						break;
					case "3":sDescription+="THREE";
						break;
					case "4":sDescription+="FOUR";
						break;
					case "5":sDescription+="FIVE";
						break;
					case "6":sDescription+="SIX";
						break;
					case "7":sDescription+="SEVEN";
						break;
					case "8":sDescription+="EIGHT";
						break;
					case "9":sDescription+="NINE";
						break;
				}
			}

			return sDescription;
		}

		/// <summary>
		/// Same digit spelling as the int overload, for long values.
		/// </summary>
		public static string NumberToDescription(long lNumber){
			string sDescription=string.Empty;
			string sNumber=string.Empty;

			if (lNumber<10){
				sNumber="0"+lNumber.ToString();
			}
			else{
				sNumber=lNumber.ToString();
			}

			for (int i=0;i<=sNumber.Length-1;i++){
				switch(sNumber.Substring(i,1)){
					case "0":sDescription+="ZERO";
						break;
					case "1":sDescription+="ONE";
						break;
					case "2":sDescription+="TWO";
						break;
					case "3":sDescription+="THREE";
						break;
					case "4":sDescription+="FOUR";
						break;
					case "5":sDescription+="FIVE";
						break;
					case "6":sDescription+="SIX";
						break;
					case "7":sDescription+="SEVEN";
						break;
					case "8":sDescription+="EIGHT";
						break;
					case "9":sDescription+="NINE";
						break;
				}
			}

			return sDescription;
		}

		/// <summary>
		/// Turns each digit word back into its digit and parses the result, so "ZEROSEVEN" becomes
		/// "07" and then 7; no word contains another, so the order of replacements is harmless.
		/// </summary>
		public static int DescriptionToInteger(string sNumber){
			string sNumberParse=sNumber;
			sNumberParse=sNumberParse.Replace("ZERO","0");
			sNumberParse=sNumberParse.Replace("ONE","1");
			sNumberParse=sNumberParse.Replace("TWO","2");
			sNumberParse=sNumberParse.Replace("THREE","3");
			sNumberParse=sNumberParse.Replace("FOUR","4");
			sNumberParse=sNumberParse.Replace("FIVE","5");
			sNumberParse=sNumberParse.Replace("SIX","6");
			sNumberParse=sNumberParse.Replace("SEVEN","7");
			sNumberParse=sNumberParse.Replace("EIGHT","8");
			sNumberParse=sNumberParse.Replace("NINE","9");
			// int.Parse throws FormatException if any unrecognised text remains and
			// OverflowException if the value is too large.
			int iNumber=int.Parse(sNumberParse);
			return iNumber;
		}

		public static long DescriptionToLong(string sNumber){
			string sNumberParse=sNumber;
			sNumberParse=sNumberParse.Replace("ZERO","0");
			sNumberParse=sNumberParse.Replace("ONE","1");
			sNumberParse=sNumberParse.Replace("TWO","2");
			sNumberParse=sNumberParse.Replace("THREE","3");
			sNumberParse=sNumberParse.Replace("FOUR","4");
			sNumberParse=sNumberParse.Replace("FIVE","5");
			sNumberParse=sNumberParse.Replace("SIX","6");
			sNumberParse=sNumberParse.Replace("SEVEN","7");
			sNumberParse=sNumberParse.Replace("EIGHT","8");
			sNumberParse=sNumberParse.Replace("NINE","9");
			long lNumber=long.Parse(sNumberParse);
			return lNumber;
		}

		/// <summary>
		/// Returns false for anything that is not a block starting with BEGIN LICENSE and ending
		/// with END LICENSE, so a trailing newline after the end marker fails.
		/// </summary>
		public static bool IsValidKey(string sText){
			bool bReturnValue=true;
			XmlDocument oXmlDoc=null;
			XmlNode oXmlLicence=null;
			string sTextValue=string.Empty;
			int iTest;
			DateTime dtSerialDate=DateTime.MinValue;
			DateTime dtSerialTime=DateTime.MinValue;

			sTextValue=sText.ToString();

			//Beginning/Ending Test
			if (sTextValue.StartsWith("BEGIN LICENSE") && sTextValue.EndsWith("END LICENSE")){
				string[] asLines=sTextValue.Split("\n".ToCharArray());
				string sCompany=string.Empty;
				string sWorkstationCount=string.Empty;
				string sSerialNumber=string.Empty;
				int iWorkstationCount;
				DateTime dtValidDate=DateTime.MinValue;
				
				try{
					sCompany=asLines[1];
					sTextValue=sTextValue.Replace(sCompany,"");

					sWorkstationCount=asLines[2];
					sTextValue=sTextValue.Replace(sWorkstationCount,"");

					sSerialNumber=asLines[3];
					sTextValue=sTextValue.Replace(sSerialNumber,"");
				}
				catch{
					bReturnValue=false;
				}

				sTextValue=sTextValue.Replace("BEGIN LICENSE","");
				sTextValue=sTextValue.Replace("END LICENSE","");
				sTextValue=LicenseStringUnformat(sTextValue);
				sTextValue=Decrypt(sTextValue);
				try{
					oXmlDoc=new XmlDocument();
					oXmlDoc.LoadXml(sTextValue);
					// The first node of the decrypted XML must be named CONFERENCELICENSEINFO, so
					// a leading XML declaration fails this test.
					if (oXmlDoc.FirstChild.Name=="CONFERENCELICENSEINFO"){
						oXmlLicence=oXmlDoc.ChildNodes[0];
						//Get License info
						bReturnValue=bReturnValue && (oXmlLicence.SelectSingleNode("LICENSECOMPANYINFO").InnerText.Length>0);
						bReturnValue=bReturnValue && (sCompany.ToUpper()!=oXmlLicence.SelectSingleNode("LICENSECOMPANYINFO").ToString());
						// Only these three product types are accepted; a missing node makes
						// SelectSingleNode return null and the resulting exception is caught below
						// as invalid.
						switch(oXmlLicence.SelectSingleNode("LICENSEPRODUCTTYPE").InnerText){
							case "BASIC":
							case "PRO":
							case "ENTERPRISE":
								bReturnValue=bReturnValue;
								break;
							default:
								bReturnValue=false;
								break;
						}
						int.TryParse(oXmlLicence.SelectSingleNode("LICENSEWORKSTATIONCOUNT").InnerText,out iTest);
						bReturnValue=bReturnValue && (iTest>0);
						// The plain count line must be exactly five characters and equal in value
						// to the XML count, so "00025" matches 25.
						bReturnValue=bReturnValue && (sWorkstationCount.Length==5);
						int.TryParse(sWorkstationCount,out iWorkstationCount);
						bReturnValue=bReturnValue && (iTest==iWorkstationCount);
						DateTime.TryParse(oXmlLicence.SelectSingleNode("SERIALDATE").InnerText,out dtSerialDate);
						// TryParse leaves MinValue on failure, so comparing with MinValue detects
						// an unparseable date or time.
						bReturnValue=bReturnValue && (dtSerialDate!=DateTime.MinValue);
						DateTime.TryParse(oXmlLicence.SelectSingleNode("SERIALTIME").InnerText,out dtSerialTime);						
						bReturnValue=bReturnValue && (dtSerialTime!=DateTime.MinValue);
						if (bReturnValue){
							// Only the hour, minute and second of SERIALTIME are added to
							// SERIALDATE; a time of 14:05:09 adds 14 hours, 5 minutes and 9
							// seconds.
							dtValidDate=dtSerialDate;
							dtValidDate=dtValidDate.AddHours(dtSerialTime.Hour);
							dtValidDate=dtValidDate.AddMinutes(dtSerialTime.Minute);
							dtValidDate=dtValidDate.AddSeconds(dtSerialTime.Second);
							bReturnValue=bReturnValue && SerialNumberValidate(dtValidDate,sSerialNumber);
						}
					}
					else{
						bReturnValue=false;
					}
				}
				catch{
					bReturnValue=false;
				}
			}
			else{
				bReturnValue=false;
			}
			return bReturnValue;
		}

		/// <summary>
		/// After every 10th character it appends five spaces, and after every 40th it also appends
		/// a newline, so 45 characters become four spaced blocks, a line break and a final five
		/// characters.
		/// </summary>
		public static string LicenseStringFormat(string sFromText){
			StringBuilder oLicenseFormat=new StringBuilder();
			int iFive;
			int iForty;

			for (int i=1;i<=sFromText.Length;i++){
				iFive=i%10;
				iForty=i%40;
				oLicenseFormat.Append(sFromText.Substring(i-1,1));
				if (iFive==0) oLicenseFormat.Append("     ");
				if (iForty==0) oLicenseFormat.Append(Environment.NewLine);
			}
			return oLicenseFormat.ToString();
		}

		/// <summary>
		/// Removes Environment.NewLine before a bare "\n", so a carriage-return pair is stripped
		/// whole rather than leaving a stray "\r".
		/// </summary>
		public static string LicenseStringUnformat(string sFromText){
			sFromText=sFromText.Replace("     ","");
			sFromText=sFromText.Replace(Environment.NewLine,"");
			sFromText=sFromText.Replace("\n\t","");
			sFromText=sFromText.Replace("\n","");
			return sFromText;
		}
		
		/// <summary>
		/// Left-pads the decimal text of iNumber with zeros, so (25, 5) gives "00025"; text already
		/// at or beyond iLength comes back unchanged.
		/// </summary>
		private static string PadToLength(int iNumber, int iLength){
			string sReturnValue=string.Empty;
			int iPad=0;
			if (iNumber.ToString().Length<iLength){
				iPad=iLength-iNumber.ToString().Length;
				for (int i=0;i<iPad;i++){
					sReturnValue+="0";
				}
				sReturnValue+=iNumber.ToString();
			}
			else{
				sReturnValue=iNumber.ToString();
			}
			return sReturnValue;
		}
	}
}
