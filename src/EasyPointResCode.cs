/*
 * Result codes with explicit values: 0 is Approved, 1 through 11 name other outcomes, and 98 and
 * 99 are general and system errors, leaving 12 to 97 unnamed.
 */
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

public enum EasyPointResCode
{
      Approved = 0,
      DigitalCodeNotFound = 1,
      UsedAlready = 2,
      AmountMismatched = 3,
      AuthenticationFailed = 4,
      InvalidRequest = 5,
      InvalidMessage = 6,
      DBError = 7,
      NoPartnerID = 8,
      PartnerIDInactive = 9,
      HashValueError = 10,
      DigitalCodeNotAllowed = 11,
      GeneralError = 98,
      SystemError = 99
}
