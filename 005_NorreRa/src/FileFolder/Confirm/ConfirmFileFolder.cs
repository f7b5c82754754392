using System;
using System.IO;
using System.Windows.Forms;
using NorreRa.ActionInfo;
using NorreRa.MiwsExcept;
using NorreRa.ComConst;
using NorreRa.Localize;

namespace NorreRa.FileFolder.Confirm
{

	/// <summary>
	/// Confirm Files and Folders.
	/// </summary>
	public class ConfirmFileFolder
	{
		private string	mClassName;

		/// <summary>
		/// Constructor
		/// </summary>
		public ConfirmFileFolder()
		{
			mClassName		= ErrorInfo.CONFIRM_CLASS_NAME();
		}
		
		/// <summary>
		/// Confirm file selection.
		/// </summary>
		public bool ConfirmFileSelect(string filepath, int MsgMode)
		{
			return CheckFileSelect(filepath, MsgMode);
		}

		/// <summary>
		/// Confirm if a file exists.
		/// </summary>
		public bool IsFileExist(string filepath, int MsgMode)
		{
			return  CheckFileExist(filepath, MsgMode);
		}

		/// <summary>
		/// Confirm if the file is writable.
		/// </summary>
		public bool IsWritable(string filepath, int MsgMode)
		{
			return CheckWritable(filepath, MsgMode);
		}

		/// <summary>
		/// Confirm if the selected file name and its folder are valid.
		/// </summary>
		/// <returns>False:Failure Ture:Success</returns>
		private bool CheckFileSelect(string strFilepath, int MsgMode)
		{
			// Local Declarations
			bool	lRetStat	= false;
			string	loFileName	= null;
			string	loPath		= null;
			string	lEntFile	= null;
			char[]	lErrChars	= Path.GetInvalidFileNameChars();
			MiwsException	loLog   = new MiwsException(mClassName + ErrorInfo.LOGOUT_FUNCNAME_CONFIRM_SELECT());

			try
			{
				// Logout leading
				loLog.NtLogOut( 1, ErrorInfo.METHODIN());

				// Its empty or doesn't exists
				loFileName			= strFilepath;
				// The checks run in order: empty path, bad or blank file name, path that is a
				// folder, missing parent folder. The file itself does not need to exist.
				if(loFileName == null || loFileName.Equals(""))
				{
					loLog.SetParameter( MsgMode, PropLocalize.propMessage.getString( ErrorInfo.ERR_FILENOTEXIST() ) );
					throw loLog;
				}

				// Trim Filename 
				lEntFile = Path.GetFileName(loFileName);
				// A name made only of spaces becomes empty here and is rejected as no selection.
				lEntFile	= lEntFile.Trim();
				if ( lEntFile.IndexOfAny(lErrChars) >= 0 || lEntFile.Length == 0 )
				{
					loLog.SetParameter( MsgMode, PropLocalize.propMessage.getString( ErrorInfo.ERR_NOSELECT() ) );
					throw loLog;
				}

				// Filepath is a folder.
				if(Directory.Exists(loFileName))
				{
					loLog.SetParameter( MsgMode, PropLocalize.propMessage.getString( ErrorInfo.ERR_NOSELECT() ) );
					throw loLog;
				}

				// A bare file name gives an empty folder name. Directory.Exists returns false for
				// it, so relative names without a folder fail the check below.
				loPath		= Path.GetDirectoryName(loFileName);

				// Check existence
				if(Directory.Exists(loPath) == false)
				{
					loLog.SetParameter( MsgMode, PropLocalize.propMessage.getString( ErrorInfo.ERR_FOLDERNOTEXIST() ) );
					throw loLog;
				}

				lRetStat = true;
			}
			catch(MiwsException e)
			{
				e.NtOutwithMode( );
			}
			catch(Exception e)
			{
				// Path parsing can throw ArgumentException on invalid path characters. That shows
				// as a warning dialog, not the MsgMode message.
				loLog.SetParameter(e.Message);
				loLog.NtWarnOutWithDialog();
			}
			finally
			{
				loLog.NtLogOut(1, ErrorInfo.METHODOUT());
			}

			return lRetStat;
		}

		/// <summary>
		/// Confirm if the file exists.
		/// </summary>
		private bool CheckFileExist(string filepath, int MsgMode)
		{
			// Local declarations
			bool	lRetStat = false;
			MiwsException	olog	= new MiwsException(mClassName + ErrorInfo.LOGOUT_FUNCNAME_CONFIRM_EXIST());
			
			try
			{
				// Logout leading
				olog.NtLogOut(1, ErrorInfo.METHODIN());

				// Confirm file's existence
				if (File.Exists(filepath) == false)
				{
					olog.SetParameter( MsgMode, PropLocalize.propMessage.getString( ErrorInfo.ERR_DOESNTEXIST() ) );
					throw olog;
				}

				lRetStat = true;
			}
			catch(MiwsException e)
			{
				e.NtOutwithMode();
			}
			catch(Exception e)
			{
				olog.SetParameter(e.Message);
				olog.NtWarnOutWithDialog();
			}
			finally
			{
				olog.NtLogOut(1, ErrorInfo.METHODOUT());
			}

			return lRetStat;
		}

		/// <summary>
		/// Confirm if the file is writable.
		/// </summary>
		private bool CheckWritable(string filepath, int MsgMode)
		{
			// Local declarations
			bool	lRetStat = false;
			MiwsException	olog	= new MiwsException(mClassName + ErrorInfo.LOGOUT_FUNCNAME_IS_WRITABLE());

			try
			{
				// Logout leading
				olog.NtLogOut(1, ErrorInfo.METHODIN());

				// Confirm if the file is writable.
				if((File.GetAttributes(filepath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly )
				{
					olog.SetParameter( MsgMode, PropLocalize.propMessage.getString( ErrorInfo.ERR_READONLY() ));
					throw olog;
				}

				lRetStat = true;
			}
			catch(MiwsException e)
			{
				e.NtOutwithMode();
			}
			catch(Exception e)
			{
				olog.SetParameter(e.Message);
				olog.NtWarnOutWithDialog();
			}
			finally
			{
				olog.NtLogOut(1, ErrorInfo.METHODOUT());
			}

			return lRetStat;
		}
	}
}
