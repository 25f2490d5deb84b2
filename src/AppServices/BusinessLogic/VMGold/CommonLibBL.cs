using System;
using System.Data;
using System.Collections;

using System.IO;
using System.Xml.Serialization;

using Bralerio.Shared;
using Bralerio.Shared.VMGold;
using Bralerio.Shared.DataAccess;
using Bralerio.AppServices.DataAccess.DALFactory.VMGold;
using Bralerio.AppServices.DataAccess.IDAL.VMGold;

namespace Bralerio.AppServices.BusinessLogic.VMGold
{
	/// <summary>
	/// Schedule, group code, e-mail, address flag and file helpers. Each data method works through
	/// the ICommonLibDAL passed in, not through dataLibrary.
	/// </summary>
	internal class CommonLibBL
	{
        /// <summary>
        /// Data LIbarary object, to be used in the Factory object.
        /// </summary>
        private DataLib dataLibrary = null;

        /// <summary>
        /// Internal constructor with the DataLib as the parameter for the factory.
        /// </summary>
        internal CommonLibBL(DataLib datalib)
        {
            dataLibrary = datalib;
        }

        #region " Internal Methods "
        /// <summary>
		/// This method is fetches the config details of the passed scheduleID and returns the schedule data row.
		/// </summary>
		/// <param name="scheduleId">ScheduleID</param>
		/// <returns> Schedule Detail Row / null</returns>
		internal DataRow GetSchedule(ApplicationName applicationName, int scheduleId, ICommonLibDAL iCommonLibDAL)
		{
			DataTable scheduleTable = null;
			DataRow scheduleDataRow = null;
			
			try
			{
				scheduleTable = iCommonLibDAL.GetSchedule(applicationName, scheduleId);
				// Returns null when no schedule matches. If several rows come back, only the first
				// is used.
				if(scheduleTable.Rows.Count > 0)
				{
					scheduleDataRow = scheduleTable.Rows[0];
				}

				return scheduleDataRow;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// This method is fetches the config details to work out the next run date/time using the parameters passed
		/// and updates the config table.
		/// </summary>
		/// <param name="applicationName">Application Name</param>
		/// <returns> True if success / false</returns>
		internal bool SetNextRunDateTime(ApplicationName applicationName, ICommonLibDAL iCommonLibDAL)
		{
			FrequencyType freqType;
			int intFreqTypeId = 0;
			DateTime nextRunDateTime = new DateTime(1900, 1, 1), scheduleEndDateTime = new DateTime(1900, 1, 1), currentDateTime = new DateTime(1900, 1, 1);
			string currentWeekDay = "", weekDays = "";
			double noOfDays = 0;
			TimeSpan timespan;
			
			DataTable scheduleTable = null;
			
			try
			{
				scheduleTable = iCommonLibDAL.GetScheduleConfig(applicationName);
				// Local time. Every row is compared against this same instant.
				currentDateTime = DateTime.Now;
				
				foreach(DataRow scheduleRow in scheduleTable.Rows)
				{
					intFreqTypeId = Convert.ToInt32(scheduleRow["FreqTypeID"]);
					freqType = (FrequencyType)intFreqTypeId;

					scheduleEndDateTime = Convert.ToDateTime(DBLibrary.IsNull(scheduleRow["ScheEndDateTime"], typeof(DateTime)));
					nextRunDateTime = Convert.ToDateTime(scheduleRow["NextRunDateTime"]);
					weekDays = Convert.ToString(scheduleRow["WeekDays"]);
					currentWeekDay = Convert.ToString(scheduleRow["CurrentWeekDay"]);

					// Negative when the stored run is still in the future. The steps below then
					// pull it back to the earliest slot not before now. Example: next 10 Jan
					// 10:00, now 4 Jan 09:00 gives Days -6, so the run moves to 4 Jan 10:00.
					timespan = (currentDateTime - nextRunDateTime);

					switch(freqType)
					{
						case FrequencyType.Daily:
							// Example: next 1 Jan 10:00, now 4 Jan 09:00 gives Days 2, so 3 Jan
							// 10:00. That is still past, so one more day gives 4 Jan 10:00. The
							// time of day is kept.
							nextRunDateTime = nextRunDateTime.AddDays(timespan.Days);
							if(nextRunDateTime < currentDateTime)
								nextRunDateTime = nextRunDateTime.AddDays(1);
							break;

						case FrequencyType.Monthly:
							// Months are approximated as 30 days with integer division. Example:
							// 95 days adds 3 months. The check below adds one more month if the
							// result is still past.
							nextRunDateTime = nextRunDateTime.AddMonths(timespan.Days/30);
							if(nextRunDateTime < currentDateTime)
								nextRunDateTime = nextRunDateTime.AddMonths(1);
							break;
						
						case FrequencyType.Yearly:
							// Years are approximated as 365 days. The check below adds one more
							// year if the result is still past.
							nextRunDateTime = nextRunDateTime.AddYears(timespan.Days/365);
							if(nextRunDateTime < currentDateTime)
								nextRunDateTime = nextRunDateTime.AddYears(1);
							break;

						case FrequencyType.Weekly:
							// the first chosen week day from now on, at the same time of day
							nextRunDateTime = nextRunDateTime.AddDays(timespan.Days);
							// weekDays holds DayOfWeek digits, 0 for Sunday to 6 for Saturday,
							// e.g. "135". The loop steps a day at a time until the date is not
							// past and its digit is listed. It stops after 7 steps even if no day
							// matched.
							for(noOfDays = 0; (noOfDays < 7) && ((nextRunDateTime < currentDateTime) || (weekDays.IndexOf(((int)nextRunDateTime.DayOfWeek).ToString()) == -1)); noOfDays++)
								nextRunDateTime = nextRunDateTime.AddDays(1);
							break;
					}
					
					// Set in Datatable
					scheduleRow["NextRunDateTime"] = nextRunDateTime;
				}

				// Once and any other frequency keep their stored date. All rows are saved in a
				// single DAL call.
				return iCommonLibDAL.SetNextRunDateTime(scheduleTable);
			}
			catch
			{
				throw;
			}
		}


		/// <summary>
		/// This method works out the next run date/time using the schedule row passed
		/// and updates the config table.
		/// </summary>
		/// <param name="scheduleDataRow">Schedule Detail Row</param>
		/// <returns> True if success / false</returns>
		internal bool SetNextRunDateTime(DataRow scheduleDataRow, ICommonLibDAL iCommonLibDAL)
		{
			int scheduleConfigID = 0;
			DateTime nextRunDateTime = new DateTime(1900, 1, 1), scheduleEndDateTime = new DateTime(1900, 1, 1);
			bool active = false;

			string currentWeekDay = "", weekDays = "";
			int currentIndex = 0;
			double interval = 0;
			double daysBack = 0;
			FrequencyType freqType;
			int intFreqTypeId = 0;
			
			try
			{
                scheduleConfigID = Convert.ToInt32(scheduleDataRow["ScheConfID"]);
				intFreqTypeId = Convert.ToInt32(scheduleDataRow["FreqTypeID"]);
				freqType = (FrequencyType)intFreqTypeId;
				scheduleEndDateTime = Convert.ToDateTime(DBLibrary.IsNull(scheduleDataRow["ScheEndDateTime"], typeof(DateTime)));
				nextRunDateTime = Convert.ToDateTime(scheduleDataRow["NextRunDateTime"]);
				weekDays = Convert.ToString(scheduleDataRow["WeekDays"]);
				currentWeekDay = Convert.ToString(scheduleDataRow["CurrentWeekDay"]);

				switch(freqType)
				{
					case FrequencyType.Once:
						active = false;
						break;

					case FrequencyType.Daily:
						nextRunDateTime = nextRunDateTime.AddDays(1);
						break;

					case FrequencyType.Weekly:
						// The arithmetic below assumes weekDays lists single digits in ascending
						// order, e.g. "135".
						currentIndex = weekDays.IndexOf(currentWeekDay);
						
						if(currentIndex == -1)
						{
							// curWeekDay is not available in the weekDay choice of the schedule
							currentWeekDay = ((int)nextRunDateTime.DayOfWeek).ToString();
							currentIndex = weekDays.IndexOf(currentWeekDay);
						}

						if(currentIndex == -1)
						{
							// curWeekDay & nextRunDateTime.DayOfWeek is not available in the weekDay choice of the schedule
							// take the next available week day choice, and update the next run datetime with the 
							// number of days until that choice

							daysBack = Convert.ToInt32(currentWeekDay) - Convert.ToInt32(weekDays[0].ToString());
							// Example: weekDays "15" and a Wednesday (3). The first later choice
							// is '5', so daysBack = 3 - 5 = -2 and the run moves forward 2 days to
							// Friday. The characters compare like the digits they hold.
							foreach(char weekDay in weekDays)
							{
								if(weekDay > currentWeekDay[0])
								{
									// a later choice of this week comes first
									daysBack = currentWeekDay[0] - weekDay;
									break;
								}
							}
							nextRunDateTime = nextRunDateTime.AddDays(-daysBack);
							// No later choice this week. Example: weekDays "12" and a Wednesday:
							// daysBack = 3 - 1 = 2, back to Monday, then plus 7 to the next
							// Monday.
							if(daysBack > 0)
							{
								// increment the days by 7.
								interval = 7;
								nextRunDateTime = nextRunDateTime.AddDays(interval);
							}
						}
						else
						{
							//	curWeekDay is available
							if(currentIndex == weekDays.Length -1)
							{
								// if curWeekDay is the last one in the weekDays Choice
								// then move on to the first choice of the next week.
								interval = 7 - Convert.ToDouble(weekDays[currentIndex].ToString()) + Convert.ToDouble(weekDays[0].ToString());
								// Example: weekDays "135" on '5': 7 - 5 + 1 = 3 days, to Monday.
								nextRunDateTime = nextRunDateTime.AddDays(interval);
							}
							else
							{
								// curWeekDay is available, but not the last one in the weekDays
								// then take the next one and add the interval
								interval = Convert.ToDouble(weekDays[currentIndex + 1].ToString()) - Convert.ToDouble(weekDays[currentIndex].ToString());
								// Example: weekDays "135" on '3': 5 - 3 = 2 days, to Friday.
								nextRunDateTime = nextRunDateTime.AddDays(interval);
							}
						}
						break;

					case FrequencyType.Monthly:
						nextRunDateTime = nextRunDateTime.AddMonths(1);
						break;
						
					case FrequencyType.Yearly:
						nextRunDateTime = nextRunDateTime.AddYears(1);
						break;
				}

				// Once always leaves active false, and its date is not advanced.
				if(freqType != FrequencyType.Once)
				{
					// 1900-01-01 is treated as no end date, so the schedule stays active.
					if(scheduleEndDateTime == new DateTime(1900, 1, 1))
					{
						active = true;
					}
					else
					{
						// A run falling exactly on the end date still counts as active.
						if(nextRunDateTime <= scheduleEndDateTime)
						{
							active = true;
						}
						else
						{
							active = false;
						}
					}
				}
				return iCommonLibDAL.SetNextRunDateTime(scheduleConfigID, intFreqTypeId, nextRunDateTime, active);
			}
			catch
			{
				throw;
			}
		}


		/// <summary>
		/// This method called to get an autogroupcode of the given series from the table or returns the passed text.
		/// </summary>
		/// <param name="series">Series to look for autgrouop</param>
		/// <returns> Autogroup code / original value</returns>
		internal string GetAutoGroupCode(string series, ICommonLibDAL iCommonLibDAL)
		{
			int autoCode = 0;
			string autoGroupCode = "";

			try
			{
				// Only trimmed series of 0 to 2 characters get a generated code. Longer ones are
				// returned as passed, untrimmed. A null series throws.
				if((series.Trim().Length == 1) || (series.Trim().Length ==0) || (series.Trim().Length ==2))
				{
					autoCode = iCommonLibDAL.GetAutoGroupCode(series.Trim());
					
					if(series.Trim().Length == 1)
					{
						// Pads to 6 characters in total. Example: "A" with 42 gives "A00042", ""
						// gives "000042", "AB" gives "AB0042". PadLeft never truncates, so a code
						// with more digits makes the result longer than 6.
						autoGroupCode = series.Trim() + autoCode.ToString().PadLeft(5, '0');
					}
					else if(series.Trim().Length == 0)
					{
						autoGroupCode = autoCode.ToString().PadLeft(6, '0');
					}
					else if(series.Trim().Length ==2)
					{
						autoGroupCode = series.Trim() + autoCode.ToString().PadLeft(4, '0');
					}
					return autoGroupCode;
				}
				else
				{
					return series;
				}
			}
			catch
			{
				throw;
			}
		}
        
		/// <summary>
		/// To validate the Email Address
		/// </summary>
		/// <param name="emailAddress">Email Address to be validated</param>
		/// <returns>Bool</returns>
		internal bool IsValidEmailAddress(string emailAddress)
		{
			string[] emailAddressList = null;
			bool validationStatus = false;
			string regExPattern = "";
			System.Text.RegularExpressions.Regex reg = null;
			
			try
			{
				// A null or blank address counts as valid.
				if((emailAddress != null) && (emailAddress.Trim() != ""))
				{
					emailAddressList = emailAddress.Split(new char[] {',',';'}, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
					validationStatus = true;
					
					regExPattern = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
					reg = new System.Text.RegularExpressions.Regex(regExPattern);
					foreach(string emailId in emailAddressList)
					{
						// One failing address makes the whole list invalid.
						if(!reg.IsMatch(emailId))
						{
							validationStatus = false;
							break;
						}
					}
				}
				else
				{
					validationStatus = true;
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				emailAddressList = null;
				reg = null;
			}
			return validationStatus;
		}

		/// <summary>
		/// To modify the member details
		/// </summary>
		/// <param name="memberDetails">DataTable having member data</param>
		/// <returns>DataTable</returns>
		internal DataTable ModifyMemberDetails(DataTable memberDetails, ICommonLibDAL iCommonLibDAL)
		{
			int groupHeadResiAddrID = 0, groupHeadOffiAddrID = 0, memberResiAddrID = 0, memberOffiAddrID = 0;
			int groupResiAddrID = 0, groupOffiAddrID = 0;
			DataRow groupAddressRow = null;
			try
			{
				foreach(DataRow mRow in memberDetails.Rows)
				{
					// One DAL lookup per member row. When no group row is found, all group IDs
					// become 0, so a member address ID of 0 then gets code 0.
					groupAddressRow = iCommonLibDAL.GetGroupAddressIDs(Convert.ToInt32(mRow["GrouID"]));
					if(groupAddressRow != null)
					{
						groupResiAddrID = Convert.ToInt32(DBLibrary.IsNull(groupAddressRow["GrouResiAddrID"], typeof(int)));
						groupOffiAddrID = Convert.ToInt32(DBLibrary.IsNull(groupAddressRow["GrouOffiAddrID"], typeof(int)));
						groupHeadResiAddrID = Convert.ToInt32(DBLibrary.IsNull(groupAddressRow["GrouHeadResiAddrID"], typeof(int)));
						groupHeadOffiAddrID = Convert.ToInt32(DBLibrary.IsNull(groupAddressRow["GrouHeadOffiAddrID"], typeof(int)));
					}
					else
					{
						groupResiAddrID = groupOffiAddrID = groupHeadResiAddrID = groupHeadOffiAddrID = 0;
					}
					
					// Codes: 0 means the group's address, 1 means the group head's address for a
					// non-head member, 2 means any other. The group check runs first, so an ID
					// equal to both gives 0. The flag is left untouched when the member has no
					// address.
					if(mRow["ResiAddrID"] != DBNull.Value)
					{
						memberResiAddrID = Convert.ToInt32(mRow["ResiAddrID"]);
						if(memberResiAddrID == groupResiAddrID)
						{
							mRow["CheckResAddr"] = 0;
						}
						else if((memberResiAddrID == groupHeadResiAddrID) && !Convert.ToBoolean(mRow["Head"]))
						{
							mRow["CheckResAddr"] = 1;
						}
						else
						{
							mRow["CheckResAddr"] = 2;
						}
					}

					// Same codes as the residential flag, applied to the office address.
					if(mRow["OffiAddrID"] != DBNull.Value)
					{
						memberOffiAddrID = Convert.ToInt32(mRow["OffiAddrID"]);
						if(memberOffiAddrID == groupOffiAddrID)
						{
							mRow["CheckOffAddr"] = 0;
						}
						else if((memberOffiAddrID == groupHeadOffiAddrID) && !Convert.ToBoolean(mRow["Head"]))
						{
							mRow["CheckOffAddr"] = 1;
						}
						else
						{
							mRow["CheckOffAddr"] = 2;
						}
					}
				}
			}
			catch
			{
				throw;
			}

			// Rows are changed in place, and the same table instance is returned.
			return memberDetails;
		}



		/// <summary>
		/// This method writes the exception details to a log file with the input file name
        /// in the ErrorLogs directory of the current directory.
		/// </summary>
        /// <param name="fileName">File Name</param>
        /// <returns> File path of the log file </returns>
        internal string WriteLog(Exception ex, string fileName)
        {
            string executingDir = "";
            string logDirectory = "", filePath = "";
            StreamWriter sw = null;

            try
            {

				// This is the process working directory, which need not be the executable's
				// folder.
				executingDir = System.Environment.CurrentDirectory;

				logDirectory = executingDir + @"\ErrorLogs";

				filePath = logDirectory + @"\" + fileName + ".txt";

                //make sure that the directory exists.
                this.CreateDirectoy(logDirectory);

                // Appends to the file, creating it if it is missing. Repeated failures with the
                // same fileName accumulate in one file.
                sw = File.AppendText(filePath);

                // 12-hour clock with AM/PM marker.
                sw.WriteLine("Failed On " + DateTime.Now.ToString("dd/MMM/yyyy hh:mm:ss tt"));
                sw.WriteLine("The following error occured");
                sw.WriteLine("Error Message: " + ex.Message);
                sw.WriteLine("Error Source : " + ex.Source);
				sw.WriteLine("Inner Exception : " + ex.InnerException);
                sw.WriteLine("Stack Trace : " + ex.StackTrace);
                sw.WriteLine("-----------------------------------------------------------------");
                
				// The finally block below flushes and closes the writer before the path reaches
				// the caller.
				return filePath;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Flush();
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }
            }

		}

		/// <summary>
		/// This method is used to make sure that the specified directory exists.
		/// </summary>
		/// <param name="directory">Directory to be created</param>
		internal void CreateDirectoy(string directory)
		{
			try
			{
				if(!Directory.Exists(directory))
				{
					Directory.CreateDirectory(directory);
				}
			}
			catch
			{
				throw;
			}
		}


		/// <summary>
		/// This method is used to delete the specified directory with its contents.
		/// </summary>
		/// <param name="directory">Directory to be deleted</param>
		internal void DeleteDirectoy(string directory)
		{
			try
			{
				if(Directory.Exists(directory))
				{
					// Recursive: files and subdirectories are deleted too.
					Directory.Delete(directory, true);
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// This method is used to make sure that the specified file is deleted.
		/// </summary>
		/// <param name="file">File to be deleted</param>
		internal void DeleteFile(string file)
		{
			try
			{
				// A missing file is not an error; nothing happens.
				if(File.Exists(file))
				{
					File.Delete(file);
				}
			}
			catch
			{
				throw;
			}
		}
		#endregion
    }
}
