/*
 * Takes a click-tracking request from the command line, reports it as a usage metric and then may
 * start a program named in the request. Main accepts a request only when its parent process has
 * one of two expected names and a main module with a valid embedded signature whose certificate
 * subject contains an expected publisher name. Main URL-decodes the joined arguments, strips the
 * command prefix and splits the rest into name=value pairs. If every name is known, it hands the
 * values to Tracker.runTracker. runTracker sends one diagnostic metric through UsageMetrics,
 * expands path placeholders, and launches the program only if both framework validators accept the
 * path and arguments.
 */
namespace HPSAObjectMetrics
{
	using IXVEVO.SupportFramework.Shared;
	using Microsoft.Win32;
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Security.Cryptography;
	using System.Security.Cryptography.X509Certificates;
	using System.Text;
	using System.Web;
	using System.Windows.Forms;
	using SolutionsFrameworkService.HPDIA.Utils;
	
	public class Program
	{
        /// <summary>
        /// Both are set once at the top of Main from the Tracker helpers, before any parsing or
        /// caller checks run.
        /// </summary>
        public static string str64Path = string.Empty;
        public static string ProgramFilesx86 = string.Empty;
		/// <summary>
		/// Every failure is caught and written to the debug log only, so the process ends silently
		/// whether or not the request was handled.
		/// </summary>
		private static void Main(string[] args)
		{
            str64Path = Tracker.Set64BitPath();
            ProgramFilesx86 = Tracker.ProgramFilesx86();

			// Must run before any IsDebug check or LogDebugMessage call below, and the matching
			// Flush at the end writes out what was collected.
			IXVEVO.SupportFramework.Common.Utilities.DebugLog.Init(Application.ProductName, false, false);
			if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
			{
				IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("============Begin " + Application.ProductName + " v" + Application.ProductVersion + "============", IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
			}
			
			string inMessageID = string.Empty;
			string inContextID = string.Empty;
			string inValueID = string.Empty;
			string inLaunchID = string.Empty;
			string inExeParams = string.Empty;
			string strOut = string.Empty;

			string inParameters = string.Empty;
			string inParametersUrlDecode = string.Empty;
			string inParametersNotAltered = string.Empty;
            // Stays true unless a pair has an unknown name; one bad name blocks tracking and
            // launching for the whole request.
            bool bFlag = true;
			
			try
			{
                // The first module of the parent is its main executable, so callerProcessPath is
                // the file whose signature is checked below.
                Process parentProcess = ProcessAPI.GetParentProcess(Process.GetCurrentProcess());
                string callerProcessPath = parentProcess.Modules[0].FileName;
				string callerProcessName = Path.GetFileName(callerProcessPath);
				
				if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
				{
					IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("Caller process is " + parentProcess.ProcessName, IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
				}
				
				// Both tests must pass: a matching process name alone is not enough, and a
				// signature check failure or a CryptographicException counts as rejection.
				if ((parentProcess.ProcessName == "HPSFViewer" || parentProcess.ProcessName == "XMLViewerHPSF") && VerifyHPSignature(callerProcessPath))
				{
					if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
					{
						IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("Caller process validated", IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
					}
                    // A first argument that is empty counts as no input, even if later arguments
                    // exist.
                    if ((args.Length > 0) && !string.IsNullOrEmpty(args[0])) {
                        // Assume args[] contains inputParameters. 
                        StringBuilder sb = new StringBuilder();                     
                        // Arguments are rejoined with single spaces, so a value the shell split at
                        // a space comes back with one space, and trailing spaces are trimmed.
                        foreach (string s in args) sb.Append(s + " ");
                        inParametersNotAltered = sb.ToString().Trim();
                        if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
                        {
                            IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("inputParametersNotAltered = " + inParametersNotAltered, IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
                        }
						
						// The File Path may contain '\\' which is getting translated to '\' using HttpUtility
						inParametersUrlDecode = HttpUtility.UrlDecode(inParametersNotAltered).Replace("\\\\","\\");
						
						if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
						{
							IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("HttpUtility : HPSAObjectMetrics input - inputParameters = " + inParametersUrlDecode, IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
						}

						// The lowercase copy is used only to find the prefix; the substring is
						// taken from the decoded text so values keep their original case.
						string compareToThis = inParametersUrlDecode.ToLower();

						string param = "HPSAObjectMetrics:".ToLower();

						//Check if the command is contained in the parameter passed
						if (compareToThis.Contains(param))
						{
							//Get the remaining parameter to send
							int nLength = compareToThis.Length;
							int nCmdLength = param.Length;

							// The prefix is removed by length, e.g. input
							// "<prefix>messageid=7&context=1" with the 18-character prefix leaves
							// "messageid=7&context=1". Without the prefix, or with nothing after
							// it, inParameters stays empty, no pairs are parsed, and runTracker
							// still runs with all values empty.
							if (nLength > nCmdLength)
							{
								inParameters = inParametersUrlDecode.Substring(nCmdLength,nLength-nCmdLength);
							}
						}
						
						if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
						{
							IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("HPSAObjectMetrics input = " + inParameters, IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
						}

						char[] charSep = new char [1];
						char[] charSep2 = new char [1];
						charSep[0] = '&';
						charSep2[0] = '=';

						// Empty pieces are dropped, so "a=1&&b=2" yields two pairs, not three.
						string[] inParmsSplit = inParameters.Split(charSep, StringSplitOptions.RemoveEmptyEntries);
						
						foreach (string input in inParmsSplit)
						{
							// The limit of 2 keeps any later '=' inside the value, e.g.
							// "params=/x=1" gives name "params" and value "/x=1". A piece without
							// '=' gets an empty value.
							string[] inputSplit  = input.Split(charSep2,2);
							int split = inputSplit.Length;
							string name = inputSplit[0];
							strOut = split > 1 ? inputSplit[1] : string.Empty;
							
							if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
							{
								IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("input - name = " + inputSplit[0], IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
								IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("input - value = " + strOut, IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
							}

							// Names match case-insensitively. Each "amp;" form covers input that
							// held "&amp;": splitting "a=1&amp;context=2" on '&' leaves
							// "amp;context=2". A repeated name keeps its last value.
							switch (name.ToLower())
							{
								case "messageid":
                                case "amp;messageid":
									inMessageID = strOut;
									break;
								case "context":
                                case "amp;context":
									inContextID = strOut;
									break;
								case "value":
                                case "amp;value":
									inValueID = strOut;
									break;
								case "launch":
                                case "amp;launch":
									inLaunchID = strOut;
									break;
								case "params":
                                case "amp;params":
									inExeParams = strOut;
									break;
								// Parsing continues after an unknown name, so later pairs are
								// still logged, but bFlag stays false.
								default:
									bFlag = false;
									if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
									{
										IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("There is a problem with the input parameters submitted!!", IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
									}
									break;
							}
						}
					// Runs only inside the branch where arguments were given.
					if (bFlag)
					{
						Tracker Track = new Tracker();
						Track.runTracker(inMessageID,inContextID,inValueID,inLaunchID,inExeParams);
					}
					}
					else if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
					{
						IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("NO input parameters were submitted!!", IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
					}		
				}
				else if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
				{
					IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("Caller validation failed", IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
				}
			}
			catch (Exception e)
			{
				if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
				{
					IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("HPSAObjectMetrics exceptation -- " + e.Message, IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
				}
			}
			if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
			{
				IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("============End Session============\n", IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
			}
			if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
			{
				IXVEVO.SupportFramework.Common.Utilities.DebugLog.Flush(true);
			}
		}

		/// <summary>
		/// Replacements run in order with %25 last, so "%2520" becomes "%20" rather than a space.
		/// Letter codes match only in lowercase ("%3f" but not "%3F"), and "%5C%5C" collapses to
		/// one backslash.
		/// </summary>
		public static string decodeString(string inValue)
		{
			inValue = inValue.Replace("%5C%5C", "\\");
			inValue = inValue.Replace("%20", " ");
			inValue = inValue.Replace("%3f", "?");
			inValue = inValue.Replace("%3d", "=");
			inValue = inValue.Replace("%26", "&");
			inValue = inValue.Replace("%2b", "+");
			inValue = inValue.Replace("%23", "#");
			inValue = inValue.Replace("%5d", "]");
			inValue = inValue.Replace("%5b", "[");
			inValue = inValue.Replace("%2c", ",");
			inValue = inValue.Replace("%25", "%");
			return inValue;
		}

		/// <summary>
		/// Returns true only when the embedded signature verifies and the signing certificate's
		/// subject contains one of two spellings of the expected publisher name, compared in
		/// lowercase. CryptographicException yields false; other exceptions reach the caller.
		/// </summary>
		public static bool VerifyHPSignature(string fileName)
		{
			try
			{
				//Verify embedded signature
				if (!IXVEVO.SupportFramework.Common.Security.WinTrust.VerifyEmbeddedSignature(fileName))
				{
					return false;
				}
				else
				{
					//Verify company signature from cerificate props
					string companyName = X509Certificate.CreateFromSignedFile(fileName).Subject;
					// Subject is the full distinguished name, so the name may appear anywhere in
					// it, e.g. in the organization or common-name part.
					if (companyName.ToLower().Contains("velvito-calmelix") || companyName.ToLower().Contains("velvito calmelix"))
					{
						return true;
					}
				}
			}
			catch (CryptographicException)
			{
				// CreateFromSignedFile can throw this when no certificate can be read from the
				// file, so such files are rejected.
				return false;
			}

			return false;
		}
	}

    /// <summary>
    /// Sends the metric and launches the requested program. It also provides the static environment
    /// helpers Main calls first.
    /// </summary>
    public class Tracker
    {
        /// <summary>
        /// Returns a Windows geographical location ID for the current user for the given class. Its
        /// result feeds GetGeoInfo in GetLangCountryCode.
        /// </summary>
        [DllImport("Kernel32.dll",
            EntryPoint = "GetUserGeoID", CharSet = CharSet.Auto)]
        private static extern int GetUserGeoID(int geoclass);

        /// <summary>
        /// Binds to the ANSI entry point, so the buffer is marshalled as an LPStr of at most
        /// cchData characters.
        /// </summary>
        [DllImport("Kernel32.dll",
            EntryPoint = "GetGeoInfoA", CharSet = CharSet.Auto)]
        private static extern int GetGeoInfo(
            int geoid,
            int GeoType,
            [MarshalAs(UnmanagedType.LPStr)]
                System.Text.StringBuilder lpGeoData,
            int cchData,
            int langid);

        /// <summary>
        /// The metrics step and the launch step each have their own try, so a failure sending
        /// metrics never stops the launch.
        /// </summary>
        public void runTracker(string inMessageID, string inContextID, string inValueID, string inLaunchID, string inExeParams)
        {
            string amendCommand = "";
            string amendLaunchPath = "";

            // Empty means no launch path. An empty path then goes to the validators unchanged.
            if (inLaunchID != "")
            {
                amendLaunchPath = inLaunchID;
            }

            if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
            {
                IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage(" \r\n", IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
            }
            if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
            {
                IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("*** HPSA Object Metrics *** ", IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
            }
            if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
            {
                IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("HPSA Object Metrics - Perform Click tracking for: "+inMessageID, IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
            }
            try
            {
                // Both IDs must parse as 16-bit integers. An empty or non-numeric value, or one
                // outside -32768..32767, throws here, and no metric is sent.
                Int16 inContextIDInt = Convert.ToInt16(inContextID);
                Int16 inValueIDInt = Convert.ToInt16(inValueID);
                if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
                {
                    IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("Collecting metrics to send", IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
                }
                UsageMetrics metrics = new UsageMetrics();
                if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
                {
                    IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("perform AddDiagnosticInfo with contextID = " + inContextIDInt + " and valueID = " + inValueIDInt, IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
                }
                metrics.AddDiagnosticInfo(inContextIDInt, inValueIDInt);
                // The sent product name is the message ID with a fixed prefix. Substring(3) drops
                // the first three characters of the code, e.g. a value "ab-cd" sends "cd". A code
                // shorter than three characters throws and is logged by the catch below.
                metrics.SendData("HPSAObject_" + inMessageID, GetLangCountryCode().Substring(3));
            }
            catch (Exception ex)
            {
                if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
                {
                    IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("Exception sending metrics: " + ex.Message, IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
                }
            }

            if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
            {
                IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("HPSA Object Metrics - Launch the program passed into this program ", IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
            }
            // Empty parameters leave amendCommand as "", so the program starts with no arguments.
            if (inExeParams != "")
            {
                amendCommand = inExeParams;
                if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
                {
                    IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("The input parameter for the Launch program are: "+amendCommand, IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
                    IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("", IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
                }
            }
            if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
            {
                IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("Launch the program passed into this program: " + amendLaunchPath, IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
                IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("", IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
            }

            try
            {
                // Placeholders are matched case-sensitively. %systemroot% is expanded only when
                // %ProgramFiles(x86)% is absent. With a system directory of C:\Windows\system32,
                // "%ProgramFiles(x86)%\a.exe" becomes "C:\Program Files (x86)\a.exe" on a 64-bit
                // OS and "C:\Program Files\a.exe" otherwise.
                if (amendLaunchPath.Contains(@"%ProgramFiles(x86)%"))
                {
                    if ((Is64BitSystem && amendLaunchPath.Contains(@"%ProgramFiles(x86)%")))
                    {
                        amendLaunchPath = amendLaunchPath.Replace(@"%ProgramFiles(x86)%", Path.GetPathRoot(Environment.SystemDirectory) + @"Program Files (x86)");
                    }
                    else { amendLaunchPath = amendLaunchPath.Replace(@"%ProgramFiles(x86)%", Path.GetPathRoot(Environment.SystemDirectory) + @"Program Files"); }
                }
                else if (amendLaunchPath.Contains(@"%systemroot%"))
                {
                    amendLaunchPath = amendLaunchPath.Replace(@"%systemroot%", Path.GetPathRoot(Environment.SystemDirectory) + @"WINDOWS");
                }
                // The argument string gets the same expansion as the path, on its own.
                if (amendCommand.Contains(@"%ProgramFiles(x86)%"))
                {
                    if ((Is64BitSystem && amendCommand.Contains(@"%ProgramFiles(x86)%")))
                    {
                        amendCommand = amendCommand.Replace(@"%ProgramFiles(x86)%", Path.GetPathRoot(Environment.SystemDirectory) + @"Program Files (x86)");
                    }
                    else { amendCommand = amendCommand.Replace(@"%ProgramFiles(x86)%", Path.GetPathRoot(Environment.SystemDirectory) + @"Program Files"); }
                }
                else if (amendCommand.Contains(@"%systemroot%"))
                {
                    amendCommand = amendCommand.Replace(@"%systemroot%", Path.GetPathRoot(Environment.SystemDirectory) + @"WINDOWS");
                }

                if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
                {
                    IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("inParms : " + amendCommand, IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
                }  
                if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
                {
                    IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("launchID : " + amendLaunchPath, IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
                }

                // The launch needs both checks to pass, and they see the expanded values, not the
                // raw input.
                if (IXVEVO.SupportFramework.Common.Security.FieldValidator.IsValidCommand(amendLaunchPath) && IXVEVO.SupportFramework.Common.Security.FieldValidator.IsValidCommandLineArgs(amendCommand))
                {
                    if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
                    {
                        IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("Valid fields. launch commands", IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
					}
				
                    // The child is started and not waited for, so this process can exit while it
                    // runs.
                    Process proc = new Process();
                    ProcessStartInfo pInfo = new ProcessStartInfo();
                    pInfo.Arguments = amendCommand;
                    pInfo.FileName = amendLaunchPath;
                    proc.StartInfo = pInfo;
                    proc.Start();
                }
                else
                {
                    if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
                    {
                        IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("not Valid fields!!!" , IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
                    }
                }
            }
            catch (Exception ex)
            {
                if (IXVEVO.SupportFramework.Common.Utilities.DebugLog.IsDebug)
                {
                    IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("Exception error during HPSA Object Metrics - Launch the program passed into this program: " + ex.Message, IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
                    IXVEVO.SupportFramework.Common.Utilities.DebugLog.LogDebugMessage("", IXVEVO.SupportFramework.Common.Utilities.DebugLog.IndentType.None);
                }
            }
        }

        /// <summary>
        /// A non-empty registry override is returned first. Otherwise the code falls back to the
        /// user's Windows geographical setting.
        /// </summary>
        public static string GetLangCountryCode()
        {
            RegistryKey hphcKey = null;
            string lang = null;
            StringBuilder sb;
            const string subKey = @"Software\Velvito-Calmelix\HPHC";
            try
            {
                // A missing key makes hphcKey null, and the GetValue call then throws. The empty
                // catch turns that, and a non-string value, into the fallback path.
                using (hphcKey = Registry.LocalMachine.OpenSubKey(subKey))
                {
                    lang = (string)hphcKey.GetValue("test_lang", null);
                    if (!string.IsNullOrEmpty(lang))
                    {
                        return lang;
                    }
                }
            }
            catch (Exception)
            {
            }
            // The 64-character buffer matches the cchData passed in. If the calls fail, the buffer
            // stays empty and an empty string is returned.
            sb = new StringBuilder(64);
            int geoid = GetUserGeoID(16);
            GetGeoInfo(geoid, 6, sb, 64, System.Globalization.CultureInfo.CurrentUICulture.LCID);
            lang = sb.ToString().Trim();
            return lang;
        }
		
		/// <summary>
		/// Reads the environment variable each time, choosing the x86 variable on a 64-bit OS.
		/// Either variable may be null if unset.
		/// </summary>
		public static string ProgramFilesx86()
        {
            if (Is64BitSystem)
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
			
			return Environment.GetEnvironmentVariable("ProgramFiles");

        } 
		
        static bool Is64BitSystem
        {
            get
            {
                return Environment.Is64BitOperatingSystem;
            }
        }
		
        /// <summary>
        /// Returns the registry view prefix "Wow6432Node\" on a 64-bit OS and an empty string
        /// otherwise, for use before a subkey path.
        /// </summary>
        public static string Set64BitPath()
        {
            try
            {
                return Is64BitSystem ? @"Wow6432Node\" : "";
            }
            catch
            {
                return "";
            }

        } 
    }
}
