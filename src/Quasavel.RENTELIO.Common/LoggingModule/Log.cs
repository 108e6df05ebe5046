using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.IO;
using Quasavel.RENTELIO.Common.Locator;
using Quasavel.RENTELIO.Common.Printing;
using System.Xml.Serialization;
using Quasavel.RENTELIO.Common.FileIO;
using Quasavel.RENTELIO.Common.StringResources;
using Quasavel.RENTELIO.Utilities.AppConfiguration;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
	/// <summary>
	/// This class encapsulates all of the information about a log file
	/// so that it can be saved to the file system or printed.
	/// </summary>
	[Serializable]
	public class Log 
	{
		// print justification widths for page footer
		private const int FOOTER_METHOD_NAME_WIDTH = 325;
		/// <summary>
		/// The footer columns sit side by side at these fixed widths, in this order: method name,
		/// page count, spacer, date. Changing one width shifts every column after it.
		/// </summary>
		private const int FOOTER_PAGE_OF_WIDTH = 130;
		private const int FOOTER_SPACER_WIDTH = 260;
		private const int FOOTER_DATE_WIDTH = 75;
		// max printable width is 780
		// squeeze in date and page count
		private const int MAX_NUM_FIELDS_TO_PRINT = 6; // for calculating the length of printed value

		/// <summary>
		/// Both constructors set this, so a log built by deserialization can also look up printable
		/// strings.
		/// </summary>
		private StringResource mStrings; // printable string values

		protected string mTitle;
		protected string mLinkedMethodName;
		protected List<eSignature> meSignatures;
		protected List<string> mDeviationExplanations;
		protected string mFilename;
		protected bool mIntegrityConfirmed;
		protected List<QuickLog> mMethodLogs;
		protected string mTimestamp;
		protected bool mIsReadOnly;

		private ControllerHeaderData mControllerHeader;
		private UserHeaderData mUserData;
		private AuditHeaderData mAuditData;

		/// <summary>
		/// This is the normal constructor.
		/// </summary>
		/// <param name="title">The title of the method the logs was created for.</param>
		/// <param name="user">The user info of the currently logged in person</param>
		public Log(string title, UserHeaderData user, ControllerHeaderData controller, AuditHeaderData audit)
		{
			// Title, controller and audit are required. User may be null, because printing checks
			// it before use.
			if(title == null || controller == null || audit == null)
			{
				throw new NullReferenceException();
			}
			// The string resource is fetched here rather than taken from the caller, so every log
			// uses the default resource.
			mStrings = Quasavel.RENTELIO.Common.StringResources.StringDictionary.GetDefaultResource();
			mTitle = title;
			mUserData = user;
			mControllerHeader = controller;
			mAuditData = audit;
			mMethodLogs = new List<QuickLog>();
			meSignatures = new List<eSignature>();
			mDeviationExplanations = new List<string>();
		}

		/// <summary>
		/// This is the default constructor needed for serialization
		/// </summary>
		public Log()
		{
			// Serialization fills the fields after this runs. The headers and lists are created
			// first so they are not null when a file leaves them out.
			mStrings = Quasavel.RENTELIO.Common.StringResources.StringDictionary.GetDefaultResource();
			mControllerHeader = new ControllerHeaderData();
			mAuditData = new AuditHeaderData();
			mMethodLogs = new List<QuickLog>();
			meSignatures = new List<eSignature>();
			mDeviationExplanations = new List<string>();
		}

		#region Public properties
		/// <summary>
		/// The title of the method
		/// </summary>
		public string Title
		{
			get { return this.mTitle; }
			set { this.mTitle = value; }
		}

		/// <summary>
		/// The name of the package that contains the method
		/// </summary>
		public string LinkedMethodName
		{
			get { return this.mLinkedMethodName; }
			set { this.mLinkedMethodName = value; }
		}

		/// <summary>
		/// CFR 21 Part 11 information for each signature that has been entered.
		/// </summary>
		public List<eSignature> eSignatures
		{
			get { return meSignatures; }
			set { meSignatures = value; }
		}

		public List<string> DeviationExplanations
		{
			get { return mDeviationExplanations; }
			set { mDeviationExplanations = value; }
		}

		public ControllerHeaderData ControllerHeader
		{
			get { return mControllerHeader; }
			set { mControllerHeader = value; }
		}

		public UserHeaderData UserData
		{
			get { return mUserData; }
			set { mUserData = value; }
		}

		public string Filename
		{
			get { return mFilename; }
			set { mFilename = value; }
		}

		public bool IntegrityConfirmed
		{
			get { return mIntegrityConfirmed; }
			set { mIntegrityConfirmed = value; }
		}

		public AuditHeaderData AuditData
		{
			get { return mAuditData; }
			set { mAuditData = value; }
		}

		public List<QuickLog> MethodLogs
		{
			get { return mMethodLogs; }
			set { mMethodLogs = value; }
		}

		public string Timestamp
		{
			get { return mTimestamp; }
			set { mTimestamp = value; }
		}
		#endregion

		#region Public methods
		/// <summary>
		/// This clears out the list of quick logs that have been logged.
		/// </summary>
		public void StartNewLog()
		{
			// This replaces the list instead of clearing it, so a list obtained earlier through
			// MethodLogs keeps its entries.
			mMethodLogs = new List<QuickLog>();
		}

		public void AddLog(QuickLog pLog) 
		{
			// A log with no entries is dropped, and nothing is added while MethodLogs is null.
			// pLog itself must not be null.
			if(mMethodLogs != null && pLog.LogEntries.Count > 0) 
			{
				mMethodLogs.Add(pLog);
			}
		}

		private bool SDCardIsPresent() 
		{
			System.IO.DirectoryInfo _dirInfo = new System.IO.DirectoryInfo(@"\PRIMARY2\");
			return _dirInfo.Exists;
		}

		/// <summary>
		/// This is a helper method to build the file name for the log file.
		/// </summary>
		/// <param name="pMethodName"></param>
		/// <returns></returns>
		private string GenerateFileName(string pMethodName)
		{
			StringBuilder _filename = new StringBuilder();
			// For ComplexMethod, the linked method name, when set, names the file instead of the
			// method name.
			if(pMethodName == "ComplexMethod" && !String.IsNullOrEmpty(mLinkedMethodName))
			{
				_filename.Append(mLinkedMethodName);
			}
			else
			{
				_filename.Append(pMethodName);
			}
			_filename.Append(" - ");
			// This also stores the timestamp on the log, so Timestamp matches the file name. Names
			// are only unique to the second.
			mTimestamp = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
			_filename.Append(mTimestamp);
			_filename.Append(".hlf");
			return _filename.ToString();
		}

		/// <summary>
		/// This saves the file to a central repository location on the HR. THis location
		/// should be known to the application as a whole.
		/// </summary>
		public void Save() 
		{
			IAppConfiguration sdcardLocation = Locator.Locator.Find<IAppConfiguration>();
			LoggingSettings _logSettings = Locator.Locator.Find<ILogging>().GetLoggingSettings();
			// The file is written only when this title is listed in WizardsToLog or CFR 21 Part 11
			// logging is required. Otherwise Save does nothing.
			if(_logSettings.WizardsToLog.Contains(mTitle) || _logSettings.IsCFR21Part11Required)
			{

				// The removable media is checked before any directory or file work is done.
				Quasavel.RENTELIO.Utilities.CeExtensions.SdCard.VerifyRemovableMediaState(sdcardLocation.ExternalSDCardPath);

				IRSAFileIOHelper _fileManagementService = new RSAFileIOHelper();
				// Every Save builds a fresh timestamped name, so repeated saves target new files.
				mFilename = this.GenerateFileName(mTitle);
				// This is set before the write, so the object handed to the writer is already
				// marked read-only.
				mIsReadOnly = true;
				DirectoryInfo _dirInfo = new DirectoryInfo(_logSettings.LogDirectory);
				if(!_dirInfo.Exists)
				{
					_dirInfo.Create();
				}
				// The directory and file name are joined by plain concatenation, so LogDirectory
				// must end with a path separator.
				_fileManagementService.WriteFileNoOverride(this, _logSettings.LogDirectory + mFilename, 1, "ML300Log");
			}
		}

		public void ReSave()
		{
			// Unlike Save, ReSave writes whatever the logging settings say.
			IAppConfiguration sdcardLocation = Locator.Locator.Find<IAppConfiguration>();
			Quasavel.RENTELIO.Utilities.CeExtensions.SdCard.VerifyRemovableMediaState(sdcardLocation.ExternalSDCardPath);

			LoggingSettings _logSettings = Locator.Locator.Find<ILogging>().GetLoggingSettings();
			IRSAFileIOHelper _fileManagementService = new RSAFileIOHelper();

			// An existing name is kept, so the log goes back to the file Save chose. A new name is
			// only built when none is set.
			if(String.IsNullOrEmpty(mFilename))
			{
				mFilename = this.GenerateFileName(mTitle);
			}
			mIsReadOnly = true;
			DirectoryInfo _dirInfo = new DirectoryInfo(_logSettings.LogDirectory);
			if(!_dirInfo.Exists)
			{
				_dirInfo.Create();
			}
			_fileManagementService.WriteFile(this, _logSettings.LogDirectory + mFilename, 1, "ML300Log");
		}

		/// <summary>
		/// This returns the list of lines and formats.
		/// </summary>
		public List<PrintItemPage> FormatForPrinting()
		{
			// Rows are placed in this order: user, signatures, a divider, each method log, the
			// ML300 headers, audit, then controller.
			List<PrintItemPage> _items = new List<PrintItemPage>();

			// Create the first page.
			PrintItemPage _page = CreateNewPage();
			int i;
			// add the user data if we have it
			if(mUserData != null &&
				!String.IsNullOrEmpty(mUserData.UserID))
			{
				List<PrintItemRow> _userPrints = mUserData.FormatForPrinting();
				for(i = 0; i < _userPrints.Count; i++)
				{
					AddRowToPage(_items, ref _page, _userPrints[i]);
				}
			}

			// add CFR 21 Part 11 signature information if we have it
			if(meSignatures != null &&
				meSignatures.Count > 0)
			{
				List<PrintItemRow> _eSignaturePrints = GeteSignaturePrintItems();
				for(i = 0; i < _eSignaturePrints.Count; i++)
				{
					AddRowToPage(_items, ref _page, _eSignaturePrints[i]);
				}
			}

			AddRowToPage(_items, ref _page, new PrintItemRow(""));
			AddRowToPage(_items, ref _page, new PrintItemRow(PrintFormatter.DrawLine(100)));

			// After the loop this holds the ML300 headers of the last method log only. It is null
			// when there are no logs or the last one has no headers.
			ML300HeaderData currentML300Status = null;
			for(int j = 0; j < mMethodLogs.Count; j++)
			{
				QuickLog _log = mMethodLogs[j];
				List<PrintItemRow> _rows = _log.FormatForPrinting();

				AddRowToPage(_items, ref _page, new PrintItemRow(""));
				foreach(PrintItemRow _row in _rows)
				{
					AddRowToPage(_items,
									 ref _page,
									 _row);
				}

				// The dashed separator goes between method logs, never after the last one.
				if(j < mMethodLogs.Count - 1)
				{
					AddRowToPage(_items, ref _page, new PrintItemRow(""));
					AddRowToPage(_items,
								 ref _page,
								 new PrintItemRow(PrintFormatter.DrawDashedLine()));
				}
				currentML300Status = _log.ML300Headers;
			}

			// we want the ml300 headers at the end of the log
			if(currentML300Status != null)
			{
				List<PrintItemRow> _ml300Prints = currentML300Status.FormatForPrinting();
				for(int j = 0; j < _ml300Prints.Count; j++)
				{
					AddRowToPage(_items, ref _page, _ml300Prints[j]);
				}
			}
			// add audit data if we have it
			if(mAuditData != null)
			{
				List<PrintItemRow> _auditPrints = mAuditData.FormatForPrinting();
				for(i = 0; i < _auditPrints.Count; i++)
				{
					AddRowToPage(_items, ref _page, _auditPrints[i]);
				}
			}

			// add controller data (last performed, # tips used, etc.)
			List<PrintItemRow> _controllerPrints = mControllerHeader.FormatForPrinting();
			// mControllerHeader is used without a null check, so it must be set before printing.
			for(i = 0; i < _controllerPrints.Count; i++)
			{
				AddRowToPage(_items, ref _page, _controllerPrints[i]);
			}

			// The page still being filled is added last. Footers come after all pages exist
			// because each footer shows the total page count.
			_items.Add(_page);
			AddFootersToPages(_items);

			return _items;
		}

		/// <summary>
		/// pPage is passed by ref so the caller carries on with the new page after an overflow.
		/// </summary>
		private void AddRowToPage(List<PrintItemPage> pItems, ref PrintItemPage pPage, PrintItemRow pRow)
		{
			// if we exceeded the page limit, try to add on a new page
			if(!pPage.AddPrintItemRow(pRow))
			{
				// The full page is closed into pItems and the row is put on a fresh page.
				pPage = GetNewPage(pItems, pPage);
				pPage.AddPrintItemRow(pRow);
			}
		}

		#region Private helper methods
		private PrintItemPage GetNewPage(List<PrintItemPage> pItems, PrintItemPage pItem)
		{
			// The finished page is added before the new one is created, which keeps pages in the
			// order they were filled.
			pItems.Add(pItem);
			return CreateNewPage();
		}

		/// <summary>
		/// This creates a new page and sets up the headers and footers.
		/// </summary>
		/// <returns>A fully formatted page</returns>
		private PrintItemPage CreateNewPage()
		{
			StringFormat _centeredFormat = new StringFormat();
			_centeredFormat.Alignment = StringAlignment.Center;
			_centeredFormat.LineAlignment = StringAlignment.Center;
			PrintItemPage _page = new PrintItemPage();

			PrintItemColumn _headerColumn =
					new PrintItemColumn("Quasavel MicroLab 300 Log", _page.PageHeaderHeight);
			List<PrintItemColumn> _headerColumns = new List<PrintItemColumn>();
			_headerColumns.Add(_headerColumn);
			_page.AddPageHeader(_headerColumns, _centeredFormat);

			// This blank row counts toward the page's capacity like any other row.
			_page.AddPrintItemRow(new PrintItemRow(""));

			// Every page of a log whose integrity was not confirmed carries the not-authentic
			// note, not just the first.
			if(!mIntegrityConfirmed)
			{
				// add page NOT AUTHENTIC
				PrintItemColumn _noteColumn =
						 new PrintItemColumn(mStrings.GetStringWithStoredCulture("txtFileNotAuthentic"), _page.PageNoteHeight);
				List<PrintItemColumn> _noteColumns = new List<PrintItemColumn>();
				_noteColumns.Add(_noteColumn);
				_page.AddPageNote(_noteColumns, _centeredFormat);
			}

			return _page;
		}

		/// <summary>
		/// Adds page footers on all of the pages
		/// </summary>
		/// <param name="pages"></param>
		private void AddFootersToPages(List<PrintItemPage> pages)
		{
			for(int i = 0; i < pages.Count; i++)
			{
				List<PrintItemColumn> _footerColumns = new List<PrintItemColumn>();
				PrintItemColumn _footerColumn;
				// mTitle is passed as a string resource key, so the printed title is its
				// translation.
				if(!String.IsNullOrEmpty(mLinkedMethodName))
				{
					_footerColumn =
						new PrintItemColumn
						(String.Format("{0} {1} {2}",
									   mLinkedMethodName,
									   mStrings.GetStringWithStoredCulture(mTitle),
									   mStrings.GetStringWithStoredCulture("method")),
						 pages[i].PageFooterHeight,
						 Log.FOOTER_METHOD_NAME_WIDTH);
					_footerColumns.Add(_footerColumn);
				}
				else
				{
					_footerColumn =
						new PrintItemColumn
						(String.Format("{0} {1}",
									   mStrings.GetStringWithStoredCulture(mTitle),
									   mStrings.GetStringWithStoredCulture("txtMethod")),
						 pages[i].PageFooterHeight,
						 Log.FOOTER_METHOD_NAME_WIDTH);
					_footerColumns.Add(_footerColumn);
				}

				_footerColumn = new PrintItemColumn(String.Format("{0} {1} {2} {3}",
																  mStrings.GetStringWithStoredCulture("txtPage"),
																  i + 1,
																  mStrings.GetStringWithStoredCulture("txtOf"),
																  pages.Count),
													pages[i].PageFooterHeight,
													Log.FOOTER_PAGE_OF_WIDTH);
				_footerColumns.Add(_footerColumn);

				// this is for spacing. We do not have enough columns for automatic whitespace spacing
				_footerColumn = new PrintItemColumn(string.Empty,
													pages[i].PageFooterHeight,
													Log.FOOTER_SPACER_WIDTH);
				// This empty column pushes the date to the right edge.
				_footerColumns.Add(_footerColumn);

				// The date is the time of printing, not the time the log was made.
				_footerColumn = new PrintItemColumn(String.Format("{0:MM/dd/yy}", DateTime.Now),
													pages[i].PageFooterHeight,
													Log.FOOTER_DATE_WIDTH);
				_footerColumns.Add(_footerColumn);

				pages[i].AddPageFooter(_footerColumns, null);
			}
		}

		private List<PrintItemRow> GeteSignaturePrintItems()
		{
			List<PrintItemRow> _pItemRows = new List<PrintItemRow>();
			// Each signature yields seven rows: line, blank, heading, blank, user ID, names, and
			// state with time. Two signatures give fourteen rows.
			for(int i = 0; i < meSignatures.Count; i++)
			{
				eSignature _signature = meSignatures[i];

				_pItemRows.Add(new PrintItemRow(PrintFormatter.DrawLine(100)));
				_pItemRows.Add(new PrintItemRow(""));
				_pItemRows.Add(new PrintItemRow(mStrings.GetStringWithStoredCulture("txtElectronicSignatureInformation"),
																	PrintFormatter.GetCenteredStringFormat(),
														FontStyle.Bold));
				_pItemRows.Add(new PrintItemRow(""));

				// manually seeding spacer because automatic spacer isnt enough
				PrintItemRow row = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
				// The empty first column indents the signature fields.
				row.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
				row.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtUserID"), _signature.UserID), PrintFormatter.ONE_COLUMN_FIXED_LENGTH_WITH_SPACER);
				_pItemRows.Add(row);

				row = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
				row.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
				row.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtFirstName"), _signature.UserFirstName), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
				row.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtLastName"), _signature.UserLastName), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
				_pItemRows.Add(row);

				row = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
				row.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
				// State is also passed as a string key, so the printed state is translated.
				row.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtState"), mStrings.GetStringWithStoredCulture(_signature.State)), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
				row.AddColumnPrintItem(String.Format("{0}: {1:MM/dd/yy H:mm:ss}", mStrings.GetStringWithStoredCulture("txtTimestamp"), _signature.Timestamp), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
				_pItemRows.Add(row);
			}

			return _pItemRows;
		}
		#endregion
		#endregion
	}
}
