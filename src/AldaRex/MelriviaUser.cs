/*
 * Models a user of the Melrivia service and runs its sign-in, registration and profile calls
 * through BaseModel's PostDirect and GetDirect. Authenticate posts an AuthenticationInfo to the
 * token endpoint. CallBackUserAuthentication then reads access_token from the JSON reply and, when
 * it is present, GetProfile requests the profile with a bearer header. callbackGetProfile hands
 * that response to the callback Authenticate stored, while a non-200 reply or an empty token
 * passes null to it instead. Register sends a RegisterationInfo built from the instance's fields,
 * and the static User property rebuilds an instance from the JSON kept in
 * MelriviaUserProfile.User.
 */
using RestSharp;
using System;
using System.Collections;

namespace AldaRex
{
    /// <summary>
    /// Request body for registration, holding the seven values that Register copies from a
    /// MelriviaUser.
    /// </summary>
    public class RegisterationInfo
    {
        public string user_name;
        public string hashed_password;
        public string full_name;
        public string gender;
        public string phone;
        public string dob;
        public string current_city;

        public RegisterationInfo(string user_name, string hashed_password, string full_name, string gender, string phone, string dob, string current_city)
        {
            this.user_name = user_name;
            this.hashed_password = hashed_password;
            this.full_name = full_name;
            this.gender = gender;
            this.phone = phone;
            this.dob = dob;
            this.current_city = current_city;
        }

        /// <summary>
        /// Adds each of the seven fields under a key identical to its name; a null field is still
        /// added, as an entry with a null value.
        /// </summary>
        public Hashtable toHashTable()
        {
            Hashtable t = new Hashtable();
            t.Add("user_name", user_name);
            t.Add("hashed_password", hashed_password);
            t.Add("full_name", full_name);
            t.Add("gender", gender);
            t.Add("phone", phone);
            t.Add("dob", dob);
            t.Add("current_city", current_city);

            return t;
        }
    }

    /// <summary>
    /// Form body for the token request: a fixed grant type and client fields, with only username
    /// and password set per call.
    /// </summary>
    public class AuthenticationInfo
    {
        public string username;
        public string password;
        public string grant_type = "password";
        public string client_id = "android";
        public string client_secret = "YOUR_CLIENT_SECRET";

        public AuthenticationInfo(string username, string password)
        {
            this.username = username;
            this.password = password;
        }
    }

    public class MelriviaUser : BaseModel
    {
        public string _id;
        public string user_name;
        /// <summary>
        /// The credential constructor and Authenticate fill user_name and username with the same
        /// value, and hashed_password and password likewise.
        /// </summary>
        public string username;
        public string hashed_password;
        public string password;
        public string full_name;
        public string gender;
        public string phone;
        public string dob;
        public string current_city;

        public string access_token;

        public string numberOfQuestions;
        public string numberOfFollowing;
        public string numberOfFollowers;
        public string numberOfFavourites;
        public string numberOfComments;
        public string numberOfVotes;
        public string numberOfVoteSets;
        public string numberOfReferrals;
        public string numberOfRewardEnrolls;
        public string numberOfQuestionSets;

        public Hashtable user;
        /// <summary>
        /// Set only by the two-argument SetData.
        /// </summary>
        public ArrayList related_stat;

        public DateTime created_at;
        public DateTime updated_at;

        /// <summary>
        /// Set by Authenticate and invoked later from the response callbacks, so a second
        /// Authenticate on the same instance replaces the callback of the first.
        /// </summary>
        private Func<IRestResponse, int> callbackAuthentication;

        public MelriviaUser()
        {

        }

        public MelriviaUser(Hashtable data)
        {
            SetData(data);
        }

        public MelriviaUser(Hashtable profile, ArrayList stats)
        {
            SetData(profile, stats);
        }

        public MelriviaUser(string accesstoken)
        {
            access_token = accesstoken;
        }

        /// <summary>
        /// dob.ToString() uses the current culture's default format, so the stored text depends on
        /// the device locale.
        /// </summary>
        public MelriviaUser(string user_name, string hashed_password, string full_name, string gender, string phone, DateTime dob)
        {
            this.user_name = user_name;
            this.username = user_name;
            this.hashed_password = hashed_password;
            this.password = hashed_password;
            this.full_name = full_name;
            this.gender = gender;
            this.phone = phone;
            this.dob = dob.ToString();
        }

        /// <summary>
        /// Returns a new instance on each read, parsed from the stored JSON, or null when nothing
        /// is stored.
        /// </summary>
        public static MelriviaUser User
        {
            get
            {
                if ( !string.IsNullOrEmpty(MelriviaUserProfile.User))
                {
                    return new MelriviaUser(PR_Extensions.toHashtable(MelriviaUserProfile.User));
                }

                return null;
            }
        }

        /// <summary>
        /// Reads six keys through PR_Utility.ParseString; current_city, username, password and
        /// access_token keep whatever they held before.
        /// </summary>
        public void SetData(Hashtable data)
        {
            _id = PR_Utility.ParseString(data, "_id");
            user_name = PR_Utility.ParseString(data, "user_name");
            full_name = PR_Utility.ParseString(data, "full_name");
            gender = PR_Utility.ParseString(data, "gender");
            phone = PR_Utility.ParseString(data, "phone");
            dob = PR_Utility.ParseString(data, "dob");
        }

        public void SetData(Hashtable profile, ArrayList stats)
        {
            _id = PR_Utility.ParseString(profile, "_id");
            user_name = PR_Utility.ParseString(profile, "user_name");
            full_name = PR_Utility.ParseString(profile, "full_name");
            gender = PR_Utility.ParseString(profile, "gender");
            phone = PR_Utility.ParseString(profile, "phone");
            dob = PR_Utility.ParseString(profile, "dob");

            // The list is kept by reference, so later changes to it show through this field.
            related_stat = stats;
        }

        /// <summary>
        /// Serializes only user_name, full_name, phone and dob; _id, gender and the credentials are
        /// left out.
        /// </summary>
        public string ToJSON()
        {
            Hashtable obj = new Hashtable();
            obj.Add("user_name", user_name);
            obj.Add("full_name", full_name);
             obj.Add("phone", phone);
             obj.Add("dob", dob);
            return PR_Extensions.toJson(obj);
        }

        /// <summary>
        /// The credentials are copied into both name pairs before the request, so the instance
        /// holds them whatever the reply.
        /// </summary>
        public void Authenticate(string username, string password, Func<IRestResponse, int> callbackFunction = null)
        {
            user_name = username;
            this.username = username;
            hashed_password = password;
            this.password = password;

            Hashtable header = new Hashtable();
            header.Add("content-type", "application/x-www-form-urlencoded");

            AuthenticationInfo auth = new AuthenticationInfo(username, password);

            if ( callbackFunction != null )
            {
                callbackAuthentication = callbackFunction;
                // CallBackUserAuthentication is the response handler here; the caller's function
                // runs only at the end of the chain, with the profile response or null.
                BaseModel.PostDirect(Melrivia_Config.Host + "/api/oauth/token", null, auth, null, CallBackUserAuthentication, false);
            }
            else
            {
                this.callbackAuthentication = callbackFunction;
                BaseModel.PostDirect(Melrivia_Config.Host + "/api/oauth/token", null, auth, null, CallBackUserAuthentication, false);
            }
        }

        /// <summary>
        /// Builds the body from the instance's current fields, so they must be set first; the
        /// credential constructor does not set current_city.
        /// </summary>
        public void Register(Func<IRestResponse, int> callbackFunction = null)
        {
            Hashtable header = new Hashtable();
            header.Add("content-type", "application/json");

            RegisterationInfo info = new RegisterationInfo(this.user_name, this.hashed_password, this.full_name,
                this.gender, this.phone, this.dob, this.current_city);

            // Without a callback, CallBackDefault ignores the response. The referral value from
            // Melrivia_Config is appended as the last path segment.
            if ( callbackFunction != null)
                BaseModel.PostDirect(Melrivia_Config.Host + "/api/users/reg/" + Melrivia_Config.referral, null, info, header, callbackFunction, false);
            else
                BaseModel.PostDirect(Melrivia_Config.Host + "/api/users/reg/" + Melrivia_Config.referral, null, info, header, CallBackDefault, false);

            // Called straight after PostDirect returns rather than from a response callback, so it
            // does not use the registration result.
            PR_Survey ps = new PR_Survey();
            ps.AddMelriviaProfileToAldaRex(this.user_name, this.hashed_password, this.full_name, this.gender,
                this.phone, this.dob, this.current_city, null);
        }

        /// <summary>
        /// The token goes only into the Authorization header and is not stored on the instance.
        /// </summary>
        public void GetProfile(string accesstoken)
        {
            System.Collections.Hashtable header = new System.Collections.Hashtable();
            header.Add("Authorization", "Bearer " + accesstoken);

            BaseModel.GetDirect(Melrivia_Config.Host + "/api/users/info/me", null, null, header, callbackGetProfile);
        }

        /// <summary>
        /// Clears the token and credentials; the stored User JSON stays, whereas
        /// MelriviaUserProfile.Reset clears it too.
        /// </summary>
        public void LogOut()
        {
            MelriviaUserProfile.AccessToken = string.Empty;
            MelriviaUserProfile.Username = string.Empty;
            MelriviaUserProfile.Password = string.Empty;
        }

        int CallBackUserAuthentication(IRestResponse response)
        {
            if ( response.StatusCode == System.Net.HttpStatusCode.OK )
            {
                System.Collections.Hashtable data = (System.Collections.Hashtable)MiniJSONL.jsonDecode(response.Content);

                // Example: a body whose access_token is "abc" leads to GetProfile("abc"), while a
                // 200 reply without that key leads to callbackAuthentication(null).
                string acctok = PR_Utility.ParseString(data, "access_token");

                if ( string.IsNullOrEmpty(acctok) == false)
                {
                    GetProfile(acctok);
                }
                else
                {
                    if ( callbackAuthentication != null )
                        callbackAuthentication(null);
                }
            }
            else
            {
                if (callbackAuthentication != null)
                    callbackAuthentication(null);
            }

            // Returns 0 on every path.
            return 0;
        }

        protected int CallBackDefault(IRestResponse response)
        {
            return 0;
        }

        /// <summary>
        /// Passes the raw profile response on whatever its status, so the caller must check
        /// StatusCode and Content itself.
        /// </summary>
        protected int callbackGetProfile(IRestResponse response)
        {
if ( callbackAuthentication != null)
            callbackAuthentication(response);

            return 0;
        }

        public int GetMelriviaPoint()
        {
int numTotal = 0;

            return numTotal;
        }
    }
}
