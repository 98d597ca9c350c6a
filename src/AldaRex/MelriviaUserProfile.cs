/*
 * Keeps the signed-in user's token, username, password and profile JSON as string values in
 * BaseProfile storage, each under a fixed key. The static properties read and write through
 * GetStringValue and SetStringValue, so the values are shared by every MelriviaUser instance.
 * MelriviaUser.LogOut and Reset clear them by writing empty strings.
 */
using System;


namespace AldaRex
{
    internal class MelriviaUserProfile: BaseProfile
    {
        /// <summary>
        /// Storage keys; values saved under one key are not found if the key text changes.
        /// </summary>
        static string prefAccessToken = "AccessToken";
        static string prefUsername = "Username";
        static string prefPassword = "Password";
        static string preMelriviaUser = "MelriviaUser";

        public static string AccessToken
        {
            get
            {
                return GetStringValue(prefAccessToken);
            }
            set
            {
                SetStringValue(prefAccessToken, value);
            }
        }

        public static string Username
        {
            get
            {
                return GetStringValue(prefUsername);
            }
            set
            {
                SetStringValue(prefUsername, value);
            }
        }

        public static string Password
        {
            get
            {
                return GetStringValue(prefPassword);
            }
            set
            {
                SetStringValue(prefPassword, value);
            }
        }

        /// <summary>
        /// Holds the profile as JSON text. MelriviaUser.User parses it back and treats empty as no
        /// user.
        /// </summary>
        public static string User
        {
            get
            {
                return GetStringValue(preMelriviaUser);
            }
            set
            {
                SetStringValue(preMelriviaUser, value);
            }
        }


        /// <summary>
        /// Writes empty strings rather than removing keys, and MelriviaUser.User reads an empty
        /// User as no user.
        /// </summary>
        public static void Reset()
        {
            AccessToken = String.Empty;
            Username = String.Empty;
            Password = String.Empty;
            User = String.Empty;
        }

    }
}
