using UnityEngine;

/// <summary>
/// Members are language names in alphabetical order, and each trailing comment names one country
/// where the language is used. Values are implicit, so inserting a member shifts every later value.
/// With 92 members, Afrikaans is zero and Zulu is 91.
/// </summary>
public enum CountryCode
{
    Afrikaans, // South Africa
    Albanian, // Albania
    Arabic, // Egypt
    Armenian, // Armenia
    Azerbaijani, // Azerbaijan
    Basque, // Spain
    Belarusian, // Belarus
    Bengali, // Bangladesh
    Bosnian, // Bosnia-Herzegovina
    Bulgarian, // Bulgaria
    Catalan, // Spain
    Cebuano, // Philippines
    Chichewa, // Malawi
    Chinese_Simplified, // China
    Chinese_Traditional, // Taiwan
    Croatian, // Croatia
    Czech, // Czech Republic
    Danish, // Denmark
    Dutch, // Netherlands
    English, // USA
    Esperanto, // 1887 International
    Estonian, // Estonia
    Filipino, // Philippines
    Finnish, // Finland
    French, // France
    Galician, // Spain
    Georgian, // Georgia
    German, // Germany
    Greek, // Greece
    Gujarati, // India
    Haitian, // Haiti
    /// <summary>
    /// Haitian and Creole are separate members, each with its own value.
    /// </summary>
    Creole, // Haiti
    Hausa, // Nigeria
    Hebrew, // Israel
    Hindi, // India
    Hmong, // China
    Hungarian, // Hungary
    Icelandic, // Iceland
    Igbo, // Nigeria
    Indonesian, // Indonesia
    Irish, // Ireland
    Italian, // Italy
    Japanese, // Japan
    Javanese, // Indonesia
    Kannada, // India
    Kazakh, // Kazakhstan
    Khmer, // Cambodia
    Korean, // Korea
    Lao, // Laos
    Latin, // Italy
    Latvian, // Latvia
    Lithuanian, // Lithuania
    Macedonian, // Macedonia
    Malagasy, // Madagascar
    Malay, // Malaysia
    Malayalam, // India
    Maltese, // Malta
    Maori, // New Zealand
    Marathi, // India
    Mongolian, // Mongolia
    Myanmar, // Myanmar
    Nepali, // Nepal
    Norwegian, // Norway
    Persian, // Iran
    Polish, // Poland
    Portuguese, // Brazil
    Punjabi, // India
    Romanian, // Romania
    Russian, // Russia
    Serbian, // Serbia
    Sesotho, // Lesotho
    Sinhala, // Sri Lanka
    Slovak, // Slovakia
    Slovenian, // Slovenia
    Somali, // Somalia
    Spanish, // Spain
    Sundanese, // Indonesia
    Swahili, // Kenya
    Swedish, // Sweden
    Tajik, // Tajikistan
    Tamil, // India
    Telugu, // India
    Thai, // Thailand
    Turkish, // Turkey
    Ukrainian, // Ukraine
    Urdu, // India
    Uzbek, // Uzbekistan
    Vietnamese, // Vietnam
    Welsh, // Wales
    Yiddish, // USA
    Yoruba, //Nigeria
    Zulu // South Africa
}
