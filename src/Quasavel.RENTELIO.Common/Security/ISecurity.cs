/*
 * Declares user management and login: users are listed, created, saved, copied, locked and given
 * roles and PINs, while security settings and the open or closed model are updated.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace Quasavel.RENTELIO.Common.Security
{
    public interface ISecurity
    {
        //Methods
        bool InitializeSecurity();

        List<User> GetUserListing();

        /// <summary>
        /// Overload that takes an explicit user file path.
        /// </summary>
        List<User> GetUserListing(String pUserFilePath);

        User GetUser(String pUserId);

        User GetUser(FileInfo pFile);

        List<UserRole> GetUserRoles(String pUserId);

        void CreateUser(User pUser);

        /// <summary>
        /// The role is a UInt32, so a UserRole mask fits; for example, Operator | Programmer is 9,
        /// and Administrator is 31.
        /// </summary>
        void SetUserRole(String pUserId, UInt32 pUserRole);

        void SaveUser(User pUser, Boolean pOverwriteFlag);

        void DeleteUser(String pUserId);

        /// <summary>
        /// PINs are UInt32 values throughout, in generation, login, authentication and validation.
        /// </summary>
        UInt32 GeneratePin();

        void SetUserPin(String pUserId, UInt32 pNewPin);

        Boolean UserHasRole(UserRole pRole);

        /// <summary>
        /// This overload names the user; the other takes no user id.
        /// </summary>
        Boolean UserHasRole(String pUserId, UserRole pRole);

        void AddUserRole(UserRole pRole);

        void AddUserRole(String pUserId, UserRole pUserRole);

        void RemoveUserRole(UserRole pRole);

        void RemoveUserRole(String pUserId, UserRole pUserRole);

        SecuritySettings SecuritySettings { get; }

        User CurrentUser { get; }
        
        void Login(String pUserId, UInt32 pPin);

        Boolean AuthenticateUser(UInt32 pPin);

        void  UpdateUserName(String pUserId, String pFirstName, String pLastName);

        void LockUserAccount(String pUserId, Boolean pLockState);

        void Logout();

        /// <summary>
        /// All three limits are unsigned, so negative values cannot be passed.
        /// </summary>
        void UpdateSecuritySettings(UInt32 pMaxLoginAttempts, UInt32 pPinLifeInDays, UInt32 pPinExpiresWarningDays);

        void SetSecurityModel(SecurityModel pSecurityModel);

        void ResetToDefault();

        void CopyUser(Security.TransferMode pMode, String pSrcFile, String pDstFile, Boolean pOverwrite);

        /// <summary>
        /// Users that could not be copied are returned through the out list.
        /// </summary>
        void CopyUsers(Security.TransferMode pMode, string pSrcFolder, string pDstFolder, bool pOverwrite, out List<User> pCopyConflicts);

        Boolean ValidateUser(String pUserId, UInt32 pPin);

        void WriteSecuritySettingsToFile();
        void ReadSecuritySettingsFromFile();
    }
}
