/*
 * Loads one level description from a parsed JSON dictionary into MthLevelPto and then builds the
 * playable equation from it. The private JsonLevelData wrapper reads each field, checks that it is
 * present and of the right type, and throws an Exception naming the field when it is not.
 * SetDataFromJson first registers the composite cards in the static MthCardCardBank list and then
 * decodes the fields in a fixed order. It assembles the left and right MthCardGroupAdd sides and
 * the optional best solution from the decoded StringPos entries, and finally rejects a visible
 * timer combined with the remaining-moves display. The OnGUI methods draw debug views with Unity's
 * immediate-mode GUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class MthLevelPto
{
    private Logger m_Logger = LogManager.getLogger(typeof(MthLevelPto), Level.Error);

    /// <summary>
    /// One decoded equation element. m_Txt is the card text from the JSON, and m_Pos is its grid
    /// position, which stays the zero vector for best-solution entries. MthCardDecoder.Decode
    /// writes the sign into m_IsPositiv through its ref argument, and m_Meeb holds the card that
    /// Decode returns.
    /// </summary>
    public class StringPos
    {
        public String m_Txt;
        public Vector2 m_Pos;
        public bool m_IsPositiv;
        public MthCardBase m_Meeb;
    }

    /// <summary>
    /// Ordered list of positions. In this code it is only read by OnGUIDebug, which prints the
    /// positions four per row.
    /// </summary>
    public class Fleche
    {
        public List<Vector2> m_LPos = new List<Vector2>();
    }

    /// <summary>
    /// Immutable timer settings. An absent "timer" object decodes to m_InUse false, m_TimeMax -1
    /// and m_IsVisible false.
    /// </summary>
    public class TimerData
    {
        public readonly bool m_InUse;
        public readonly int m_TimeMax;
        public readonly bool m_IsVisible;

        internal TimerData(bool _InUse, int _TimeMax, bool _TimerIsVisible)
        {
            this.m_InUse = _InUse;
            this.m_TimeMax = _TimeMax;
            this.m_IsVisible = _TimerIsVisible;
        }
    }

    /// <summary>
    /// Wraps the raw level dictionary. Each Decode method reads one field and either returns a
    /// value or fills a caller's list. The expression, deck and best-solution decoders append to
    /// the list they are given, whereas DecodeRules clears its list first.
    /// </summary>
    private class JsonLevelData
    {
        private IDictionary m_LevelData;

        internal JsonLevelData(IDictionary _LevelData)
        {
            m_LevelData = _LevelData;
        }

        internal string IntroTuto()
        {
            return (string)m_LevelData["introTuto"];
        }

        internal void DecodeExpressionLeft(List<StringPos> _LStringPos)
        {
            DecodeExpression(_LStringPos, "expressionLeft");
        }

        internal void DecodeExpressionRight(List<StringPos> _LStringPos)
        {
            DecodeExpression(_LStringPos, "expressionRight");
        }

        private void DecodeExpression(List<StringPos> _LStringPos, string _ExpressionName)
        {
            // The field must exist and must be a JSON array, which the parser yields as
            // List<object>; otherwise the exception names the field, for example "Missing
            // expressionLeft".
            List<object> elements = RequiredListObjectField(m_LevelData, _ExpressionName);
            JsonDecodeExpression(_LStringPos, elements);
        }

        internal void DecodeRules(List<RlRuleMgr.RuleInfo> _LRules)
        {
            // The field is cast before the null check, so an absent field reaches the "Missing
            // rules" exception, but a field of another type fails in the cast itself.
            List<object> rules = (List<object>)m_LevelData["rules"];
            if (rules == null)
            {
                throw new Exception("Missing rules");
            }
            _LRules.Clear();
            foreach (IDictionary ruleData in rules)
            {
                RlRuleMgr.RuleInfo ruleInfo = new RlRuleMgr.RuleInfo();
                ruleInfo.m_Txt = RequiredStringField(ruleData, "name");
                string config = RequiredStringField(ruleData, "config");
                // The config string selects the mode. "" gives an unused rule; "auto" gives used
                // and auto; any other text, such as "manual", gives used but not auto.
                ruleInfo.m_Used = config != string.Empty;
                ruleInfo.m_Auto = config == "auto";
                _LRules.Add(ruleInfo);
            }
        }

        private void JsonDecodeExpression(List<StringPos> _LStringPos, List<object> _Elements)
        {
            foreach (object element in _Elements)
            {
                IDictionary eltData = (IDictionary)element;
                StringPos spos = new StringPos();
                // Each element must be an object holding "elt" (the card text) and "position" (an
                // array [x, y]).
                spos.m_Txt = (string)eltData["elt"];
                List<object> position = (List<object>)eltData["position"];
                // The JSON parser yields integers as long, hence the unboxing to long before
                // narrowing to int. A position written as 2.5 arrives as double and makes this
                // cast throw.
                spos.m_Pos.x = (int)(long)position[0];
                spos.m_Pos.y = (int)(long)position[1];
                // Decode both returns the card and sets the sign flag through the ref argument, so
                // m_IsPositiv is only meaningful after this call.
                spos.m_Meeb = MthCardDecoder.Decode(ref spos.m_IsPositiv, spos.m_Txt);
                _LStringPos.Add(spos);
            }
        }

        internal TimerData DecodeTimer()
        {
            IDictionary timerData = (IDictionary)m_LevelData["timer"];
            // "timer" is optional. When it is present, both "duration" and "visible" become
            // required.
            if (timerData != null)
            {
                int duration = RequiredIntField(timerData, "duration");
                bool visible = RequiredBooleanField(timerData, "visible");
                return new TimerData(true, duration, visible);
            }
            return new TimerData(false, -1, false);
        }

        internal void DecodeDeck(List<string> _LStrings)
        {
            List<object> deck = (List<object>)m_LevelData["deck"];
            if (deck == null)
            {
                throw new Exception("Missing deck");
            }
            JsonDecodeStringList(_LStrings, deck);
        }

        private void JsonDecodeStringList(List<string> _LStrings, List<object> _Strings)
        {
            // The string loop variable casts each element, so a non-string deck entry throws an
            // InvalidCastException instead of being skipped.
            foreach (string str in _Strings)
            {
                _LStrings.Add(str);
            }
        }

        /// <summary>
        /// Shared presence check for all Required*Field helpers. A null value, whether the key is
        /// absent or the JSON holds null, throws "Missing &lt;name&gt;".
        /// </summary>
        private object RequiredField(IDictionary _Data, string _Name)
        {
            object value = _Data[_Name];
            if (value == null)
            {
                throw new Exception("Missing " + _Name);
            }
            return value;
        }

        private int RequiredIntField(IDictionary _Data, string _Name)
        {
            object value = RequiredField(_Data, _Name);
            // Integers must be stored as long. A JSON number with a fraction is a double and is
            // rejected here. The narrowing cast below is unchecked, so a value beyond int range
            // wraps.
            if (value.GetType() != typeof(long))
            {
                throw new Exception("Expected " + _Name + " of type int");
            }
            return (int)(long)value;
        }

        private bool RequiredBooleanField(IDictionary _Data, string _Name)
        {
            object value = RequiredField(_Data, _Name);
            if (value.GetType() != typeof(bool))
            {
                throw new Exception("Expected " + _Name + " of type bool");
            }
            return (bool)value;
        }

        private List<object> RequiredListObjectField(IDictionary _Data, string _Name)
        {
            object value = RequiredField(_Data, _Name);
            if (value.GetType() != typeof(List<object>))
            {
                throw new Exception("Expected " + _Name + " of type List<object>");
            }
            return (List<object>)value;
        }

        private string RequiredStringField(IDictionary _Data, string _Name)
        {
            object value = RequiredField(_Data, _Name);
            if (value.GetType() != typeof(string))
            {
                throw new Exception("Expected " + _Name + " of type string");
            }
            return (string)value;
        }

        internal MthCardPto.CardType DecodePreferedCardType()
        {
            // Only the three literal strings below are accepted, and the comparison is
            // case-sensitive. Anything else, for example "Letter", throws.
            string cardType = RequiredStringField(m_LevelData, "preferedCardType");
            if (cardType == "transparent")
            {
                return MthCardPto.CardType.Transparent;
            }
            if (cardType == "letter")
            {
                return MthCardPto.CardType.Letter;
            }
            if (cardType == "pokemon")
            {
                return MthCardPto.CardType.Pokemon;
            }
            throw new Exception("Unknown preferedCardType: " + cardType);
        }

        internal bool DecodeFormatInLine()
        {
            return RequiredBooleanField(m_LevelData, "formatInLine");
        }

        internal bool DecodeDisplayRemainingMoves()
        {
            return RequiredBooleanField(m_LevelData, "displayRemainingMoves");
        }

        internal int DecodeBestCount()
        {
            return RequiredIntField(m_LevelData, "bestCount");
        }

        internal string DecodeBackgroundImage()
        {
            return RequiredStringField(m_LevelData, "backgroundImage");
        }

        internal void DecodeBestSolution(List<StringPos> _LBestSolution)
        {
            // Unlike the expressions, best-solution entries are bare strings with no position, so
            // their StringPos.m_Pos keeps its default zero value.
            List<object> elements = (List<object>)m_LevelData["bestSolution"];
            DecodeBestSolution(_LBestSolution, elements);
        }

        private void DecodeBestSolution(List<StringPos> _LStringPos, List<object> _Elements)
        {
            foreach (object element in _Elements)
            {
                // The element's runtime type is tested before the cast, so an object or number in
                // the array gives a descriptive exception instead of an InvalidCastException.
                if (element.GetType() != typeof(string))
                {
                    throw new Exception("Expected BestSolution of type array of string");
                }
                string txt = (string)element;
                StringPos spos = new StringPos();
                spos.m_Txt = txt;
                spos.m_Meeb = MthCardDecoder.Decode(ref spos.m_IsPositiv, spos.m_Txt);
                _LStringPos.Add(spos);
            }
        }
    }

    /// <summary>
    /// Composite card definitions. DeclareCarteComposee copies them into the static card bank each
    /// time SetDataFromJson runs.
    /// </summary>
    public List<MthCardCpxPto> m_LCardCpx = new List<MthCardCpxPto>();
    public List<StringPos> m_LLeftEqt = new List<StringPos>();
    public List<StringPos> m_LRightEqt = new List<StringPos>();
    public List<String> m_LDeckCardStr = new List<String>();
    public List<RlRuleMgr.RuleInfo> m_LRule = new List<RlRuleMgr.RuleInfo>();
    public List<Vector2> m_LPosCartePointillee = new List<Vector2>();
    public List<Vector2> m_LPosEtoile = new List<Vector2>();
    public List<Fleche> m_LFleche = new List<Fleche>();
    public String m_FullName;
    public int m_Bonus;
    private MthCardPto.CardType m_PreferedCardType;
    public MthCardLine m_EqtLine = new MthCardLine();
    public String m_IntroTuto;
    public TimerData m_Timer;
    public bool m_DisplayRemainingMoves;
    public bool m_FormatInLine;
    public bool m_ShowChains;
    public int m_BestCountPossible;
    public string m_BackgroundImage = string.Empty;
    public float m_TimerPercentStar1 = 0.33f;
    public float m_TimerPercentStar2 = 0.66f;
    public MthCardGroupAdd m_BestSolution;
    public List<StringPos> m_LBestSolution = new List<StringPos>();
    public string m_LevelId;
    /// <summary>
    /// Raw JSON text split into lines. It is set only by ReadJsonText, so OnGUISeeText depends on
    /// ReadJsonText having run first.
    /// </summary>
    string[] m_TheLines;

    internal MthLevelPto()
    {
    }

    /// <summary>
    /// Builds a level directly from an already parsed dictionary. m_FullName joins the file name
    /// and level id with a slash, for example "pack" and "12" give "pack/12", and it appears in
    /// EnsureValid's error message.
    /// </summary>
    public static MthLevelPto BuildFromJson(IDictionary _LevelData, string _FileName, string _LevelId)
    {
        string fullName = _FileName + "/" + _LevelId;
        MthLevelPto pto = new MthLevelPto();
        pto.m_LevelId = _LevelId;
        pto.m_FullName = fullName;
        pto.SetDataFromJson(_LevelData);
        return pto;
    }

    public string FullLevelName()
    {
        return this.m_FullName;
    }

    internal void ReadJsonText(String _Txt)
    {
        // The text is split on '\n' only, so lines ending in "\r\n" keep their trailing '\r' when
        // OnGUISeeText displays them.
        m_TheLines = _Txt.Split('\n');
        IDictionary levelData = (IDictionary)Json.Deserialize(_Txt);
        SetDataFromJson(levelData);
    }

    public void SetDataFromJson(IDictionary _LevelData)
    {
        // This runs before any decoding. Each call adds the composite cards to
        // MthCardCardBank.m_LCardCpx again.
        DeclareCarteComposee();

        JsonLevelData jsonLevelData = new JsonLevelData(_LevelData);
        m_IntroTuto = jsonLevelData.IntroTuto();

        // Any exception thrown from here on stops the load partway, leaving the fields that were
        // decoded earlier already set.
        jsonLevelData.DecodeExpressionLeft(m_LLeftEqt);
        jsonLevelData.DecodeExpressionRight(m_LRightEqt);
        jsonLevelData.DecodeDeck(m_LDeckCardStr);
        jsonLevelData.DecodeRules(m_LRule);

        this.m_Timer = jsonLevelData.DecodeTimer();
        this.m_DisplayRemainingMoves = jsonLevelData.DecodeDisplayRemainingMoves();
        m_PreferedCardType = jsonLevelData.DecodePreferedCardType();
        m_FormatInLine = jsonLevelData.DecodeFormatInLine();
        m_BestCountPossible = jsonLevelData.DecodeBestCount();

        jsonLevelData.DecodeBestSolution(m_LBestSolution);

        m_BackgroundImage = jsonLevelData.DecodeBackgroundImage();

        // The equation and the best solution need the decoded StringPos lists, so both builds must
        // come after the decoding above.
        CreateEqtLine();
        CreateBestSolution();

        // The validation runs last because it reads both m_Timer and m_DisplayRemainingMoves.
        EnsureValid();
    }

    private void EnsureValid()
    {
        // A visible timer and the remaining-moves display cannot both be enabled, which is why
        // IsGaugeDisplayed can treat them as alternatives.
        if (m_DisplayRemainingMoves && m_Timer.m_IsVisible)
        {
            throw new Exception("Invalid Level Data for Level " + m_FullName + ": can't have both visible Timer and displayRemainingMoves activated");
        }
    }

    public bool IsGaugeDisplayed()
    {
        // True when either the visible timer or the remaining-moves count is shown. After
        // EnsureValid passes, at most one of the two is set.
        return this.m_Timer.m_IsVisible || this.m_DisplayRemainingMoves;
    }

    #region AssembleContenu
    /// <summary>
    /// Each MthCardCpxPto becomes an EqtCardCpx made from its name and definition, added to the
    /// static bank list shared by all levels.
    /// </summary>
    private void DeclareCarteComposee()
    {
        foreach (MthCardCpxPto pto in m_LCardCpx)
        {
            MthCardCardBank.EqtCardCpx _Eq = new MthCardCardBank.EqtCardCpx(pto.m_CardName, pto.m_Definition);
            MthCardCardBank.m_LCardCpx.Add(_Eq);
        }
    }

    /// <summary> Creer la liste des elements a partir du tableau du Json </summary>
    private void EquationFromLStringPos(ref MthCardGroupAdd _mcga, List<StringPos> _LSP)
    {
        // Each StringPos becomes a group element carrying its sign and decoded card. The JSON
        // position is copied into the card's own m_WhereLocal, so the card object itself carries
        // its layout.
        foreach (StringPos spos in _LSP)
        {
            MthCardGroupAdd.EqtGroupElt egrp = new MthCardGroupAdd.EqtGroupElt();
            egrp.m_Positiv = spos.m_IsPositiv;
            egrp.m_Value = spos.m_Meeb;
            egrp.m_Value.m_WhereLocal.x = spos.m_Pos.x;
            egrp.m_Value.m_WhereLocal.y = spos.m_Pos.y;
            _mcga.m_LEqtGroupElt.Add(egrp);
            // CheckBrackets runs after every single addition, not once at the end.
            _mcga.CheckBrackets();
        }
    }

    /// <summary> Declaration des Equations </summary>
    private void CreateEqtLine()
    {
        // The left and right sides are built independently from m_LLeftEqt and m_LRightEqt and are
        // then attached to m_EqtLine.
        MthCardGroupAdd _Left_MCGA = new MthCardGroupAdd();
        EquationFromLStringPos(ref _Left_MCGA, m_LLeftEqt);

        MthCardGroupAdd _Right_MCGA = new MthCardGroupAdd();
        EquationFromLStringPos(ref _Right_MCGA, m_LRightEqt);

        m_EqtLine.m_LeftSide = _Left_MCGA;
        m_EqtLine.m_RightSide = _Right_MCGA;
    }

    /// <summary> Declaration des Equations </summary>
    private void CreateBestSolution()
    {
        // With an empty best-solution list, m_BestSolution stays null.
        // MthLevelResult.AnalyseSolution tests for that null and then skips the solution check.
        if (m_LBestSolution.Count > 0)
        {
            m_BestSolution = new MthCardGroupAdd();
            EquationFromLStringPos(ref m_BestSolution, m_LBestSolution);
        }
    }
    #endregion AssembleContenu

    public MthCardPto.CardType GetPreferedCardType()
    {
        return m_PreferedCardType;
    }

    #region AffichageOnGUI
    public void OnGUISeeText()
    {
        for (int i = 0; i < m_TheLines.Length; i++)
        {
            GUI.Label(new Rect(10, 5 + 25 * i, 500, 20), m_TheLines[i]);
        }

    }

    /// <summary> Affichage de controle </summary>
    public void OnGUIDebug()
    {
        // Every section prints its header at the current _PosY and adds 25 per printed row. The
        // check after each loop advances one row when the section printed nothing, so the next
        // header does not overlap this one.
        int _PosY = 30;
        int _HeightLine = 25;
        int _PosStart = _PosY;
        GUI.Label(new Rect(5, _PosY, 90, _HeightLine), "CartesComposees");
        for (int i = 0; i < m_LCardCpx.Count; i++)
        {
            m_LCardCpx[i].OnGUI(i, _PosY);
            _PosY += _HeightLine;
        }
        if (_PosY == _PosStart) _PosY += _HeightLine;
        _PosStart = _PosY;

        GUI.Label(new Rect(5, _PosY, 90, _HeightLine), "EquationL");
        for (int i = 0; i < m_LLeftEqt.Count; i++)
        {
            GUI.Label(new Rect(100, _PosY, 400, _HeightLine), m_LLeftEqt[i].m_Txt + " : " + m_LLeftEqt[i].m_Pos);
            _PosY += _HeightLine;
        }
        if (_PosY == _PosStart) _PosY += _HeightLine;
        _PosStart = _PosY;

        GUI.Label(new Rect(5, _PosY, 90, _HeightLine), "EquationR");
        // Besides the text list, this section draws the whole equation at x 500 and each side's
        // cards at 100 and 200 pixels below the section's header.
        m_EqtLine.DrawEqt(new Vector2(500, _PosY), new SpriteFont(), Color.red, 0.1f);
        m_EqtLine.m_LeftSide.DrawCard(new Vector2(200, _PosY + 100), new Vector2(1, 1));
        m_EqtLine.m_RightSide.DrawCard(new Vector2(200, _PosY + 200), new Vector2(1, 1));

        for (int i = 0; i < m_LRightEqt.Count; i++)
        {
            GUI.Label(new Rect(100, _PosY, 400, _HeightLine), m_LRightEqt[i].m_Txt + " : " + m_LRightEqt[i].m_Pos);
            _PosY += _HeightLine;
        }
        if (_PosY == _PosStart) _PosY += _HeightLine;
        _PosStart = _PosY;

        GUI.Label(new Rect(5, _PosY, 90, _HeightLine), "Deck");
        for (int i = 0; i < m_LDeckCardStr.Count; i++)
        {
            GUI.Label(new Rect(100, _PosY, 400, _HeightLine), m_LDeckCardStr[i]);
            _PosY += _HeightLine;
        }
        if (_PosY == _PosStart) _PosY += _HeightLine;
        _PosStart = _PosY;

        GUI.Label(new Rect(5, _PosY, 90, _HeightLine), "ListRules");
        for (int i = 0; i < m_LRule.Count; i++)
        {
            GUI.Label(new Rect(100, _PosY, 300, _HeightLine), m_LRule[i].m_Txt);
            GUI.Label(new Rect(400, _PosY, 400, _HeightLine), ": used(" + m_LRule[i].m_Used + "), auto(" + m_LRule[i].m_Auto + ")");
            _PosY += _HeightLine;
        }
        if (_PosY == _PosStart) _PosY += _HeightLine;
        _PosStart = _PosY;

        GUI.Label(new Rect(5, _PosY, 90, _HeightLine), "CartePointillee");
        for (int i = 0; i < m_LPosCartePointillee.Count; i++)
        {
            // Positions are laid out four per row. i % 4 picks the column at x 100, 200, 300 or
            // 400, and the row advances after the fourth entry or the last one, so six positions
            // take two rows.
            GUI.Label(new Rect(100 + (i % 4) * 100, _PosY, 100, _HeightLine), m_LPosCartePointillee[i].ToString());
            if (i % 4 == 3 || i == m_LPosCartePointillee.Count - 1)
            {
                _PosY += _HeightLine;
            }

        }

        // Each arrow gets its own "Fleche" header and grid. The empty-section check runs before
        // every arrow, so an arrow with no positions still advances one row before the next
        // arrow's header.
        for (int j = 0; j < this.m_LFleche.Count; j++)
        {
            if (_PosY == _PosStart) _PosY += _HeightLine;
            _PosStart = _PosY;

            GUI.Label(new Rect(5, _PosY, 90, _HeightLine), "Fleche");
            Fleche _Fleche = m_LFleche[j];
            for (int i = 0; i < _Fleche.m_LPos.Count; i++)
            {
                GUI.Label(new Rect(100 + (i % 4) * 100, _PosY, 100, _HeightLine), _Fleche.m_LPos[i].ToString());
                if (i % 4 == 3 || i == _Fleche.m_LPos.Count - 1)
                {
                    _PosY += _HeightLine;
                }
            }
        }

        if (_PosY == _PosStart) _PosY += _HeightLine;
        _PosStart = _PosY;


        GUI.Label(new Rect(5, _PosY, 90, _HeightLine), "Etoiles");
        for (int i = 0; i < m_LPosEtoile.Count; i++)
        {
            GUI.Label(new Rect(100 + (i % 4) * 100, _PosY, 100, _HeightLine), m_LPosEtoile[i].ToString());
            if (i % 4 == 3 || i == m_LPosEtoile.Count - 1)
            {
                _PosY += _HeightLine;
            }

        }

    }
    #endregion AffichageOnGUI


}
