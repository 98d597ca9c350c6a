/*
 * Drives an on-screen keyboard box that types into its own InputField buffer and hands the result
 * to either a UI_InputField or a UI_Text target on Enter. InitialiseCharacters turns
 * comma-separated key rows into tables with one row per key and one column per shift level.
 * AssignTexts then copies one column onto keyboardButtons by position. KeyboardButtonClicked
 * handles every key press: characters append and drop back to the unshifted column, Shift cycles
 * columns, Language swaps tables, Delete trims and Enter submits and hides. Started must run
 * before any key press, since the tables are built there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.MiniJSON;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using AldaRex;
using DG.Tweening;

public class Box_Keyboard : HUDBox
{
    /// <summary>
    /// Cached singleton, filled lazily by the instance getter and cleared on quit.
    /// </summary>
    static Box_Keyboard s_Instance = null;
    public static Box_Keyboard instance
    {
        get
        {
            // Looks up the scene object only when nothing is cached; if none exists it logs and
            // returns null.
            if (s_Instance == null)
            {
                s_Instance = (Box_Keyboard)FindObjectOfType(typeof(Box_Keyboard));
                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");

                }
            }
            return s_Instance;
        }
    }

    public InputField inputText;
    public UI_InputField targetInputText;
    public UI_Text txtInput;
    public UI_Button btnHide;
    public UI_Button btnClear;

    /// <summary>
    /// Column of the character tables currently shown on the keys; kept below maxShift by the Shift
    /// and Language cases.
    /// </summary>
    int shiftedIndex = 0;
    public KeyboardButton[] keyboardButtons;

    public Text txtShift;
    public Text txtLanguage;

    /// <summary>
    /// Starts on the MMZawGyi table, so the first AssignTexts call in Started draws that table.
    /// </summary>
    public KeyboardLanguage lang = KeyboardLanguage.MMZawGyi;
    string[] charactersEng;
    string[] charactersMM;
    string[,] charactersEngArr;
    string[,] charactersMMArr;
    /// <summary>
    /// Number of shift columns for the active language: 2 for English and 4 otherwise; it is
    /// recomputed only when Shift is pressed.
    /// </summary>
    int maxShift = 4;

    private void OnApplicationQuit()
    {
        // Drops the cached reference so the getter does not return an object destroyed at quit.
        s_Instance = null;
    }

    protected override void Started()
    {
        // Handlers are passed by method name as strings, so renaming onHide or onClear must be
        // matched here.
        btnHide.AddEventListener(base.gameObject, "onHide", "onSelectionChanged");
        btnClear.AddEventListener(base.gameObject, "onClear", "onSelectionChanged");

        // The tables must exist before AssignTexts indexes them.
        InitialiseCharacters();
        AssignTexts(shiftedIndex);
    }
    public override void Show()
    {
        base.Show();
    }
    /// <summary>
    /// Setting one target clears the other, so Enter delivers text to only one of them.
    /// </summary>
    public void Show(UI_InputField inputField)
    {
        targetInputText = inputField;
        txtInput = null;
        base.Show();
    }
    public void Show(UI_Text txtInput)
    {
        this.txtInput = txtInput;
        targetInputText = null;
        base.Show();
    }
    /// <summary>
    /// Hides first and then submits an empty string to a UI_Text target, so backing out reports an
    /// empty entry rather than the typed buffer.
    /// </summary>
    protected override void onBack() {
        Hide();
        if (txtInput != null)
        {
            txtInput.OnSubmit(string.Empty);
        }
    }
    public override void Hide()
    {
        base.Hide();

        if (!PR_Config.bReleaseVersion)
        {
            Debug.Log("Hiding keyboard");
        }
    }

    protected override void OnScriptEnable()
    {
    }

    protected override void OnScriptDisable()
    {
    }

    /// <summary>
    /// Makes the same empty submission as onBack, but before hiding.
    /// </summary>
    void onHide()
    {
        if (txtInput != null)
        {
            txtInput.OnSubmit(string.Empty);
        }

        Hide();
    }

    void onClear()
    {
        inputText.text = string.Empty;
    }

    public void InitialiseCharacters()
    {
        // 36 rows, one per key. AssignTexts reads keyboardButtons by the same index, so the array
        // can hold at most 36 buttons and must follow the table's row order.
        int length = 36;
        charactersEng = new string[length];
        charactersMM = new string[length];
        charactersEngArr = new string[length, 2]; //nullshift, capitalshift
        charactersMMArr = new string[length, 4]; //nullshift, shift1, shift2, shift3
        InitaliseCharactersEng();
        InitaliseCharactersMM();

        int index = 0;
        foreach (string character in charactersEng)
        {
            // Every space is removed before splitting, including spaces inside a column, so no key
            // can produce a space from these tables; e.g. "q, Q" becomes "q,Q" and then the row
            // {"q","Q"}. Each row must yield at least 2 fields, or 4 for the Myanmar table, or the
            // copy loop throws IndexOutOfRangeException.
            string[] cArr = character.Replace(" ", string.Empty).Split(',');
            for (int i = 0; i < 2; i++)
            {
                charactersEngArr[index, i] = cArr[i];
            }
            index++;
        }
        index = 0;
        foreach (string character in charactersMM)
        {
            // Same parse for the four-column rows; uneven spacing around columns has no effect
            // because it is stripped.
            string[] cArr = character.Replace(" ", string.Empty).Split(',');
            for (int i = 0; i < 4; i++)
            {
                charactersMMArr[index, i] = cArr[i];
            }
            index++;
        }
    }

    /// <summary>
    /// Rows 0-9 are the number row and rows 10-35 the letter rows in the order q..p, a..l, z..m;
    /// column 0 is unshifted and column 1 is the capital or symbol.
    /// </summary>
    void InitaliseCharactersEng()
    {
        charactersEng[0] = "1, !";
        charactersEng[1] = "2, @";
        charactersEng[2] = "3, #";
        charactersEng[3] = "4, $";
        charactersEng[4] = "5, %";
        charactersEng[5] = "6, ^";
        charactersEng[6] = "7, &";
        charactersEng[7] = "8, *";
        charactersEng[8] = "9, (";
        charactersEng[9] = "0, )";
        charactersEng[10] = "q, Q";
        charactersEng[11] = "w, W";
        charactersEng[12] = "e, E";
        charactersEng[13] = "r, R";
        charactersEng[14] = "t, T";
        charactersEng[15] = "y, Y";
        charactersEng[16] = "u, U";
        charactersEng[17] = "i, I";
        charactersEng[18] = "o, O";
        charactersEng[19] = "p, P";
        charactersEng[20] = "a, A";
        charactersEng[21] = "s, S";
        charactersEng[22] = "d, D";
        charactersEng[23] = "f, F";
        charactersEng[24] = "g, G";
        charactersEng[25] = "h, H";
        charactersEng[26] = "j, J";
        charactersEng[27] = "k, K";
        charactersEng[28] = "l, L";
        charactersEng[29] = "z, Z";
        charactersEng[30] = "x, X";
        charactersEng[31] = "c, C";
        charactersEng[32] = "v, V";
        charactersEng[33] = "b, B";
        charactersEng[34] = "n, N";
        charactersEng[35] = "m, M";
    }
    /// <summary>
    /// Column 0 is the unshifted character and columns 1-3 are shift levels 1-3, in the same row
    /// order as the English table so one button shows both.
    /// </summary>
    void InitaliseCharactersMM()
    {
        charactersMM[0] = "1, ဍ, ၮ, ၮ";
        charactersMM[1] = "2, ႑, ႑, ႑ ";
        charactersMM[2] = "3, ဋ, ႗,   ၬ";
        charactersMM[3] = "4, ၌, ၌, ၎";
        charactersMM[4] = "5, %,  ဩ, ဪ";
        charactersMM[5] = "6, /,  /,  /";
        charactersMM[6] = "7, ရ, ႐, ႐";
        charactersMM[7] = "8, ဂ,  ၢ,  ၢ";
        charactersMM[8] = "9, (, ၏, ႒ ";
        charactersMM[9] = "0, ), ဝ, ဦ";
        charactersMM[10] = "ဆ,  ွ ်  ,    ၦ,  ႇ်";
        charactersMM[11] = "တ,  ၽႊ,    ၱ,  ၽႊ";
        charactersMM[12] = "န, ႏ,  ၷ,   ႖ ";
        charactersMM[13] = "မ,  ၽြ,  ၼ ,  ၽြ ";
        charactersMM[14] = "အ,  ႊ, ဤ ,  ဣ";
        charactersMM[15] = "ပ, ႔ ,   ၸ , ႕";
        charactersMM[16] = "က, ႕,   ၠ,   ဟ";
        charactersMM[17] = "င,  ႈ, ၍, ၍";
        charactersMM[18] = "သ, ဥ, ႆ, ၪ";
        charactersMM[19] = "စ, ဏ,  ၥ,    ၰ";
        charactersMM[20] = "ေ, ဗ,  ၺ,  ၺ";
        charactersMM[21] = "်,  ွ,  ၽ,  ႇ";
        charactersMM[22] = "   ိ, ီ, ႎ,  ႌ";
        charactersMM[23] = "  ္,  ၤ,   ႍ,   ႋ";
        charactersMM[24] = "  ါ,  ြ,  ြ,  ြ";
        charactersMM[25] = "  ့,  ံ,  ့, `ံ";
        charactersMM[26] = " ျ   , ဲ ,  ႃ ,  ႄ   ";
        charactersMM[27] = "  ု, ဳ ,   ႉ ,  ႉ";
        charactersMM[28] = "း,  ူ, ဴ , ဴ";
        charactersMM[29] = "ဖ, ဇ ,  ၹ ,  ၨ";
        charactersMM[30] = "ထ, ဌ ,    ၳ,    ၭ";
        charactersMM[31] = "ခ, ဃ ,  ၡ ,    ၣ ";
        charactersMM[32] = "လ, ဠ ,    ႅ ,    ႅ";
        charactersMM[33] = "ဘ, ႀ    ,    ၻ ,   ၻ";
        charactersMM[34] = "ည, ၿ   , ဉ  , ႁ   ";
        charactersMM[35] = "ာ, ၾ    , ႂ   , ႂ    ";
    }

    /// <summary>
    /// The parameter shadows the field of the same name. Buttons map to rows by position, and the
    /// chosen column must exist in the active table: below 2 for English, below 4 otherwise.
    /// </summary>
    public void AssignTexts(int shiftedIndex)
    {
        string[] current = new string[charactersEng.Length];

        int index = 0;
        foreach (KeyboardButton btnKeyboard in keyboardButtons)
        {
            string text = string.Empty;

            if (lang == KeyboardLanguage.English)
            {
                text = charactersEngArr[index, shiftedIndex];
            }
            else
            {
                text = charactersMMArr[index, shiftedIndex];
            }
            btnKeyboard.ApplyText(lang, text);

            // The displayed level is one-based: column 1 with maxShift 4 reads "Shift (2/4)".
            txtShift.text = string.Format("Shift ({0}/{1})", shiftedIndex + 1, maxShift);
            index++;
        }
    }

    void KeyboardButtonClicked(KeyboardButton btnKeyboard)
    {
        switch (btnKeyboard.keyboardType)
        {
            case KeyboardKeyType.Delete:
                // The guard keeps Remove from throwing on an empty buffer; only the final UTF-16
                // char is dropped per press.
                if (inputText.text.Length > 0)
                {
                    string tempStr = inputText.text;
                    tempStr = tempStr.Remove(inputText.text.Length - 1);
                    inputText.text = tempStr;
                }
                break;
            case KeyboardKeyType.Enter:
                // targetInputText takes priority; if neither target is set, the text is discarded.
                if (targetInputText != null)
                {
                    targetInputText.OnSubmit(inputText.text);
                }
                else if (txtInput != null)
                {
                    txtInput.OnSubmit(inputText.text);
                }
                Hide();

                // The buffer is cleared after hiding so the next Show starts empty.
                inputText.text = string.Empty;
                break;
            case KeyboardKeyType.Keys:

                // Appends whatever the button currently displays, so the typed character follows
                // the active language and shift column.
                inputText.text += btnKeyboard.text.text;

                if (txtInput != null)
                {
                    txtInput.Text = inputText.text;
                }

                // Shift acts once: after any character key the keys go back to the ShiftLevel.Null
                // column.
                if (shiftedIndex != (int)ShiftLevel.Null)
                {
                    shiftedIndex = (int)ShiftLevel.Null;
                }
                AssignTexts(shiftedIndex);
                break;

            case KeyboardKeyType.Language:

                if (lang == KeyboardLanguage.English)
                {
                    lang = KeyboardLanguage.MMZawGyi;
                }
                else
                {
                    lang = KeyboardLanguage.English;
                }

                // The reset is needed because MMZawGyi columns 2 and 3 would be out of range in
                // the two-column English table.
                shiftedIndex = (int)ShiftLevel.Null;

                AssignTexts(shiftedIndex);

                if (lang == KeyboardLanguage.English)
                {
                    txtLanguage.text = "ENG";
                }
                else
                {
                    txtLanguage.text = "MM";
                }

                break;
            case KeyboardKeyType.Shift:

                // maxShift is chosen on each press from the current language, before the column
                // advances.
                if (lang == KeyboardLanguage.English)
                {
                    maxShift = 2;
                }
                else
                {
                    maxShift = 4;
                }

                // Advances one column and wraps to ShiftLevel.Null once it reaches maxShift; e.g.
                // from column 3 with maxShift 4 it wraps.
                shiftedIndex++;

                if (shiftedIndex >= maxShift)
                {
                    shiftedIndex = (int)ShiftLevel.Null;
                }
                AssignTexts(shiftedIndex);
                break;
            case KeyboardKeyType.Spacebar:
                // Spaces are appended only here; unlike character keys, this leaves the shift
                // column and any UI_Text target unchanged.
                inputText.text += " ";
                break;
        }
    }
}
