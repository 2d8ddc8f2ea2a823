/*
 * Expands a small text-script language into display text, reading values from a shared Profile.
 * Parse walks the string once: quoted runs are copied, |code[id] tokens are replaced by
 * ParseTextCode results, and \cmd tokens go to ParseTextCmd. For if, ParseTextCmd uses GetNextCage
 * and GetNextBracket to cut out the condition and both branches, tests the condition with
 * IsTextCmdIfTrue and parses the chosen branch recursively. Other characters outside quotes are
 * never copied, so spaces and '+' only separate tokens. The helpers share one index through ref
 * parameters, so each starts where the previous one stopped.
 */
using System;

namespace WormTD
{
    public class ParserScriptText
    {
        /// <summary>
        /// Read by every code and condition lookup; the parser keeps no state of its own between
        /// calls.
        /// </summary>
        protected Profile m_profile;

        public ParserScriptText(Profile profile)
        {
            m_profile = profile;
        }

        public void Test()
        {
            // Trace: the quoted run adds "1. ", the space and '+' are dropped, then \if takes the
            // condition |isExist[1] and the branches |name[1] and "Create new Profile". The result
            // is "1. " plus GetName(1) if IsExist(1) holds, otherwise "1. Create new Profile"; it
            // is then discarded.
            String input = "\"1. \" + \\if (|isExist[1]) {|name[1]} {\"Create new Profile\"}";
            Parse(input);
        }

        public String Parse(String text)
        {
            String output = "";

            for (int n = 0; n < text.Length; ++n)
            {
                switch (text[n])
                {
                    case '"':
                        // Copies up to the next double quote and leaves n on it, so the loop
                        // resumes after the closing quote.
                        for (int m = n + 1; m < text.Length; ++m)
                        {
                            if (text[m] == '"')
                            {
                                n = m;
                                break;
                            }
                            else output += text[m];
                        }
                        break;
                    case '|':
                        String name = "";
                        // Without a [id] suffix the code gets id 0; Int32.Parse throws
                        // FormatException if the brackets are empty or hold non-digits.
                        String id = "0";
                        for (int m = n + 1; m < text.Length; ++m)
                        {
                            //  if [2] -> id = 2
                            if (text[m] == '[')
                            {
                                id = "";
                                for (int a = m + 1; a < text.Length; ++a)
                                {
                                    if (text[a] == ']')
                                    {
                                        // n is left on the ']' so the code ends there; for
                                        // |crystal[3] this gives name crystal and id 3.
                                        n = a;
                                        goto S;
                                    }
                                    else id += text[a];
                                }
                                break;
                            }
                            //  if space -> stop
                            if (text[m] == ' ')
                            {
                                // A space ends a code that has no id and is consumed with it; a
                                // code that runs to the end of the text leaves n unchanged, and
                                // its letters are then skipped as plain text.
                                n = m;
                                break;
                            }
                            else name += text[m];
                        }
                    S:
                        output += ParseTextCode(name, Int32.Parse(id));
                        break;
                    case '\\':
                        name = "";
                        id = "";
                        // The command name runs up to the first space; with no space nothing is
                        // output and the name's letters are skipped as plain text.
                        for (int m = n + 1; m < text.Length; ++m)
                        {
                            if (text[m] == ' ')
                            {
                                // n points past the space and is passed by ref, so ParseTextCmd
                                // moves it beyond everything the command consumed.
                                n = m + 1;
                                output += ParseTextCmd(name, text, ref n);
                                // n is at the first character after the command; the loop's
                                // ++n must not skip it.
                                --n;
                                break;
                            }
                            else name += text[m];
                        }
                        break;
                }
            }

            return output;
        }

        protected String ParseTextCmd(String cmd, String text, ref int startAt)
        {
            String output = "";

            // Only if is recognised; any other name returns empty and leaves startAt just after
            // the space, so parsing continues with what follows the name.
            switch (cmd)
            {
                case "if":
                    {
                        // The order matters: the condition's parentheses come first, then the true
                        // and false braces, and each search starts where the previous one ended. A
                        // missing part returns an empty string without moving startAt.
                        String ifCond = GetNextCage(text, ref startAt);
                        String ifTrue = GetNextBracket(text, ref startAt);
                        String ifFalse = GetNextBracket(text, ref startAt);

                        // Only the chosen branch is parsed, so codes in the other branch are never
                        // looked up; a branch may itself hold quoted text, codes or a nested \if.
                        if (IsTextCmdIfTrue(ifCond)) output += Parse(ifTrue);
                        else output += Parse(ifFalse);
                    }
                    break;
            }

            return output;
        }

        /// <summary>
        /// Returns the result of the first recognised |name[param] in the condition. Unrecognised
        /// names are passed over and the scan goes on, and a condition with none recognised is
        /// false. There is no negation or combining, so (|isCaps |isSyb) tests only isCaps.
        /// </summary>
        protected bool IsTextCmdIfTrue(String text)
        {
            for (int n = 0; n < text.Length; ++n)
            {
                switch (text[n])
                {
                    case '|':
                        String name = "";
                        String param = "";
                        for (int m = n + 1; m < text.Length; ++m)
                        {
                            // Unlike in Parse, a space does not end the name here, so the name is
                            // everything between | and [ or the end of the condition.
                            if (text[m] == '[')
                            {
                                param = "";
                                for (int a = m + 1; a < text.Length; ++a)
                                {
                                    if (text[a] == ']')
                                    {
                                        n = a;
                                        goto S;
                                    }
                                    else param += text[a];
                                }
                                break;
                            }
                            else name += text[m];
                        }
                    S:
                        switch (name)
                        {
                            // isExist needs a bracketed number: byte.Parse throws FormatException
                            // on an empty or non-numeric parameter and OverflowException above
                            // 255. isCaps and isSyb ignore any parameter.
                            case "isExist": return m_profile.IsExist(byte.Parse(param));
                            case "isCaps": return m_profile.isKeyCap;
                            case "isSyb": return m_profile.isKeySyb;
                        }
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the text inside the first {...} at or after startAt and moves startAt past its
        /// closing brace. Nested braces are counted by layer and kept in the result, so {a{b}c}
        /// yields a{b}c. With no opening brace it returns empty; with no matching close it returns
        /// the rest and leaves startAt unchanged.
        /// </summary>
        protected String GetNextBracket(String text, ref int startAt)
        {
            String output = "";
            int layer = 0;
            int cutStart = -1;

            for (int n = startAt; n < text.Length; ++n)
            {
                if (text[n] == '{')
                {
                    cutStart = n;
                    break;
                }
            }

            if (cutStart < 0) return output;

            for (int n = cutStart + 1; n < text.Length; ++n)
            {
                switch (text[n])
                {
                    case '{':
                        ++layer;
                        break;
                    case '}':
                        --layer;
                        if (layer < 0)
                        {
                            startAt = n + 1;
                            return output;
                        }
                        break;
                }
                output += text[n];
            }

            return output;
        }

        /// <summary>
        /// Same search as GetNextBracket but for parentheses, except that nested ( and ) are
        /// counted and left out of the result, so (a(b)c) yields abc and startAt ends just past the
        /// last ).
        /// </summary>
        protected String GetNextCage(String text, ref int startAt)
        {
            String output = "";
            int layer = 0;
            int cutStart = -1;

            for (int n = startAt; n < text.Length; ++n)
            {
                if (text[n] == '(')
                {
                    cutStart = n;
                    break;
                }
            }

            if (cutStart < 0) return output;

            for (int n = cutStart + 1; n < text.Length; ++n)
            {
                switch (text[n])
                {
                    case '(':
                        ++layer;
                        continue;
                    case ')':
                        --layer;
                        if (layer >= 0) continue;
                        startAt = n + 1;
                        return output;
                }
                output += text[n];
            }

            return output;
        }

        /// <summary>
        /// Maps a code name to a profile value as text, and unknown names give an empty string.
        /// Some codes use id as given, some subtract one, and some ignore it.
        /// </summary>
        protected String ParseTextCode(String code, int id)
        {
            String output = "";

            switch (code)
            {
                // user name in preliminary version
                case "usrName":
                    return m_profile.UserName;

                // upgrade skill menu
                case "name":
                    return m_profile.GetName(id);
                case "crystal":
                    return m_profile.GetCrystal(id);
                case "crystalTtl":
                    return m_profile.GetCrystalTotal(id);
                case "lvlSelect":
                    return m_profile.LvlSelect.ToString();
                case "lvlName":
                    return m_profile.LvlSelectName;

                // upgrade menu
                case "upgNameSelect":
                    return m_profile.GetUpgNameSelect();
                case "upgInfoSelect":
                    return m_profile.GetUpgInfoSelect();
                case "upgCostSelect":
                    return m_profile.GetUpgCostSelect().ToString();
                case "upgLevelSelect":
                    return m_profile.GetUpgLevelSelect().ToString();
                case "upgLevel":
                    // Script ids are one-based for this code, so |upgLevel[1] reads upgrade index
                    // 0; awdName, sltTwrCost and sltEmbCost shift the same way.
                    return m_profile.GetUpgLevel(id - 1).ToString();
                case "upgFailInfo":
                    return m_profile.UpgFailedInfo;

                // tower dictionary
                case "dctNameSelect":
                    return m_profile.GetDctNameSelect();
                case "dctInfoSelect":
                    return m_profile.GetDctInfoSelect();
                
                // award menu
                case "awdNameSelect":
                    return m_profile.GetAwdNameSelect();
                case "awdInfoSelect":
                    return m_profile.GetAwdInfoSelect();
                case "awdClearSelect":
                    return m_profile.GetAwdClearSelect();
                case "awdName":
                    return m_profile.GetAwdName(id - 1);

                //  score ingame buttonlayer in mission
                case "shieldNow":
                    return m_profile.GetShieldNow(id).ToString();
                case "goldNow":
                    return m_profile.GetGoldNow(id).ToString();
                case "manaNow":
                    return m_profile.GetManaNow(id).ToString();
                case "manaMax":
                    return m_profile.GetManaMax(id).ToString();
                case "sltTwrCost":
                    return m_profile.GetTowerCost(id-1);
                case "sltEmbCost":
                    return m_profile.GetEmblemCost(id-1);

                // after clear
                case "CrystalGained":
                    return m_profile.GetCrystalGained().ToString();
                //  after clear new enemy
                case "enyName":
                    return m_profile.GetNewEnemyName();
                case "enyInfo":
                    return m_profile.GetNewEnemyInfo();
                case "enyMsg":
                    return m_profile.GetNewEnemyMsg();

                // selected tower ingame
                case "sellPrice":
                    return m_profile.SellPrice.ToString();
                case "upgPrice":
                    return m_profile.UpgPrice.ToString();
                case "upgPwr0":
                    return m_profile.UpgPwr0.ToString();
                case "upgPwr1":
                    return m_profile.UpgPwr1.ToString();
                case "upgArea0":
                    return m_profile.UpgArea0.ToString();
                case "upgArea1":
                    return m_profile.UpgArea1.ToString();
                case "upgAbty":
                    return m_profile.UpgAbty;
                case "newTwrName":
                    return m_profile.NewTowerName;
                case "newTwrInfo":
                    return m_profile.NewTowerInfo;

                // profile-create mode
                case "edtTxt":
                    return m_profile.EditText;
                case "addUserFail":
                    return m_profile.AddUserNameFailInfo;

                // level select tips
                case "topScr":
                    return m_profile.GetMaxScore();
                case "tips":
                    return GetTips();
                case "score":
                    // score and scrMax ignore id and always pass 0.
                    return m_profile.GetScoreNow(0).ToString();
                case "scrMax":
                    return m_profile.GetSubLvlScore(0, 0).ToString();
            }

            return output;
        }

        /// <summary>
        /// Picks a tip from the day of the year, so the tip stays the same all day. Each of the
        /// cases 0 to 12 can occur.
        /// </summary>
        protected String GetTips()
        {
            // Adding a tip by raising max also needs a matching case, or the new ids fall to
            // default. For example, day 45 gives 45 % 13 = 6.
            int max = 13;
            int id = System.DateTime.Now.DayOfYear % max;
            switch (id)
            {
                case 0: return "\"clear all level in easy mode to\runlock normal mode and survival mode\"";
                case 1: return "\"make sure to check another upgrade page by\rtapping the large brown arrow located at left or right\"";
                case 2: return "\"don't forget to upgrade the skills by tapping\rupgrade button at the bottom of level select screen\"";
                case 3: return "\"when tower exp (the green bar) already full,\rit can be leveled up by tapping it and choose upgrade\"";
                case 4: return "\"spending gold to create a new tower is better then\rspending gold to leveled up an existing tower\"";
                case 5: return "\"choose wisely whether it's best to build a tower near\rthe begining or the end of the worm movement path\"";
                case 6: return "\"get an extra crystal by\rclearing task in award's menu\"";
                case 7: return "\"learn more about worms and towers\rat dictionary menu\"";
                case 8: return "\"using frost emblem can be very effective\rfor 'certain types' of worm\"";
                case 9: return "\"some skills have a requirement to fulfilled\rbefore can be mastered\"";
                case 10: return "\"make sure to get golden star\rwhen clearing a level, to get more crystal\"";
                case 11: return "\"unused or wrong placement towers can be sell\rby tapping it and choose sell\"";
                case 12: return "\"some type of worm can deals\rmore damage to the shield\"";
                default: return "\"clear all level in easy mode to\runlock normal mode and survival mode\"";
            }
        }
    }
}
