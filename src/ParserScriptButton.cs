/*
 * Interprets a small text script against a shared Profile: ParseCommand applies a "|name = value"
 * assignment or returns an action code, and Parse evaluates "\if (...)" conditions to a bool.
 * Scanning is a single pass over characters. A '|' starts a name, "[n]" brackets supply arguments
 * read by GetBracketVal, and a trailing comparison takes the rest of the text through
 * GetLastValueInt. GetNextCage cuts out the text inside the next balanced parentheses and advances
 * the caller's index, which is how Parse and IsButtonCmdIfTrue descend into nested and paired
 * conditions. ParseCmdData turns a right-hand side that is itself a name into an int.
 */
namespace WormTD
{
    public class ParserScriptButton
    {
        /// <summary>
        /// Every command reads or writes this profile, and the parser keeps no other state between
        /// calls.
        /// </summary>
        public ParserScriptButton(Profile profile)
        {
            m_profile = profile;
        }

        /// <summary>
        /// Finds one name and one value, then dispatches on the name. For "|lvlSelect = 3", the '|'
        /// branch collects "lvlSelect" up to the space, the '=' branch collects "3", and LvlSelect
        /// becomes 3 with 0 returned. The three action names return their Common code without
        /// touching the profile, and every other name, known or not, returns 0.
        /// </summary>
        public int ParseCommand(string text)
        {
            string cmd = "";
            string cmprVal = "";
            // Holds the 0-based tower index taken from "twrType[n]".
            int xtraIdx = 0;

            for (int i = 0; i < text.Length; i++)
            {
                switch (text[i])
                {
                    case '=':
                        // Starting at i + 2 skips the one character after '=', which is expected
                        // to be a space. With "=3" the '3' itself would be skipped.
                        for (int j = i + 2; j < text.Length; j++)
                        {
                            if (text[j] == ' ')
                            {
                                // The value ends at the next space, and the outer scan resumes
                                // there. If no space follows, the value runs to the end of the
                                // text.
                                i = j;
                                break;
                            }
                            else
                                cmprVal += text[j];
                        }
                        break;
                    case '|':
                        // Only the first name is taken. A later '|', as in the value
                        // "|slotVal[1][0]", is passed over because cmd is already set.
                        if (cmd == "")
                        {
                            for (int j = i + 1; j < text.Length; j++)
                            {
                                // On '[' the name is complete, but i is not advanced, so the outer
                                // scan walks over the bracket characters next. Numeric arguments
                                // match neither case.
                                if (text[j] == '[')
                                {
                                    int k = j + 1;

                                    switch (cmd)
                                    {
                                        case "twrType":
                                            // "twrType[2]" gives xtraIdx 1. No other name takes a
                                            // bracket in this method.
                                            xtraIdx = GetBracketVal(text, ref k) - 1;
                                            break;
                                    }
                                    break;
                                }
                                else if (text[j] == ' ')
                                {
                                    // The outer scan resumes at the space after the name, so the
                                    // following '=' is found next.
                                    i = j;
                                    break;
                                }
                                else
                                    cmd += text[j];
                            }
                        }
                        break;
                }
            }

            switch (cmd)
            {
                case "activeProfile":
                    // byte.Parse throws if cmprVal is empty, not a number, or above 255. The same
                    // holds for the other byte settings below.
                    m_profile.ActiveIdx = byte.Parse(cmprVal);
                    break;
                case "lvlSelect":
                    m_profile.LvlSelect = int.Parse(cmprVal);
                    break;
                case "subLvlSelect":
                    m_profile.SubLvlSelect = int.Parse(cmprVal);
                    break;
                case "sltSelect":
                    // The value goes through ParseCmdData, so it must be a name such as
                    // "|slotVal[1][0]" or "|sltSelect". A plain number contains no '|', so it
                    // resolves to 0.
                    m_profile.SlotSelect = ParseCmdData(cmprVal);
                    break;
                case "twrType":
                    // For "|twrType[2] = |slotVal[3][0]", tower 1 is set to the value of slot 2
                    // for profile 0.
                    m_profile.SetTowerType(xtraIdx, ParseCmdData(cmprVal));
                    break;
                case "createTwr":
                    return Common.WTD_CREATE_TOWER;
                case "selectTwr":
                    return Common.WTD_SELECT_TOWER;
                case "gameSpeed":
                    m_profile.GameSpeed = byte.Parse(cmprVal);
                    break;
                case "flushLevelData":
                    m_profile.FlushLevelData();
                    break;
                case "nextWave":
                    return Common.WTD_NEXT_WAVE;
                case "gameMode":
                    m_profile.GameMode = byte.Parse(cmprVal);
                    break;
                case "flopWpn":
                    m_profile.FlopWpn(byte.Parse(cmprVal));
                    break;
                case "startLevel":
                    return Common.WTD_START_LEVEL;
                case "sltSelectIdx":
                    m_profile.SlotSelectIdx = byte.Parse(cmprVal);
                    break;
                case "buyIA":
                    // The value is parsed as an int, so it may be larger than a byte.
                    m_profile.BuyProduct(int.Parse(cmprVal));
                    break;
                case "tutorLvl":
                    m_profile.TutorLvl = byte.Parse(cmprVal);
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Turns a name expression into a number. For "|slotVal[2][1]" the result is GetSlotVal(1,
        /// 1). A bracketed name other than slotVal returns 0, and so does text with no '|'.
        /// </summary>
        protected int ParseCmdData(string text)
        {
            string cmd = "";
            int slotIdx = 0, profileId = 0;

            for (int i = 0; i < text.Length; i++)
            {
                switch (text[i])
                {
                    case '|':
                        if (cmd == "")
                        {
                            // Unlike in ParseCommand, a space does not end the name here. A name
                            // without a bracket is collected to the end of the text.
                            for (int j = i + 1; j < text.Length; j++)
                            {
                                if (text[j] == '[')
                                {
                                    int k = j + 1;

                                    switch (cmd)
                                    {
                                        case "slotVal":
                                            slotIdx = GetBracketVal(text, ref k) - 1;
                                            // GetBracketVal left k just past ']', and this step
                                            // skips the next '['. The two brackets must therefore
                                            // be adjacent.
                                            k += 1;
                                            profileId = (byte)GetBracketVal(text, ref k);
                                            return m_profile.GetSlotVal(slotIdx, profileId);
                                        default:
                                            return 0;
                                    }
                                }
                                else
                                    cmd += text[j];
                            }
                        }
                        break;
                }
            }

            // This is reached only for names without a bracket. "|sltSelect" returns the current
            // selection, and anything else returns 0.
            switch(cmd)
            {
                case "sltSelect":
                    return m_profile.SlotSelect;
            }

            return 0;
        }

        /// <summary>
        /// Returns the result of the last '\' command found, or false if none ran. Empty text
        /// returns true at once. For "\if (|gameSpeed = 2)", the name "if" is read up to the space,
        /// GetNextCage yields "|gameSpeed = 2", and that is compared with GameSpeed.
        /// </summary>
        public bool Parse(string text)
        {
            if (text == "")
                return true;

            bool ret = false;
            string cmd;

            for (int i = 0; i < text.Length; i++)
            {
                switch (text[i])
                {
                    case '\\':
                        cmd = "";

                        // A command name must be followed by a space. Without one the command
                        // never runs, and ret keeps its previous value.
                        for (int j = i + 1; j < text.Length; j++)
                        {
                            if (text[j] == ' ')
                            {
                                // i points just after the space. ParseButtonCmd moves it past the
                                // closing ')' by ref, and the outer i++ then steps one more.
                                i = j + 1;
                                ret = ParseButtonCmd(cmd, text, ref i);
                                break;
                            }
                            else
                                cmd += text[j];
                        }
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Only "if" is recognised. Any other name yields false and leaves startAt unchanged.
        /// </summary>
        protected bool ParseButtonCmd(string cmd, string text, ref int startAt)
        {
            switch (cmd)
            {
                case "if":
                    // The cage is evaluated as one condition. If there is no '(', it is empty and
                    // yields false.
                    return IsButtonCmdIfTrue(GetNextCage(text, ref startAt));
            }

            return false;
        }

        /// <summary>
        /// Returns at the first '(' or the first '|' name that decides. Characters before either
        /// are ignored, and text with neither, or empty text, yields false.
        /// </summary>
        protected bool IsButtonCmdIfTrue(string text)
        {
            string cmd;
            byte profileId = 0;
            int idx = 1, cond = 0;
            byte subLvlIdx = 1;
            int twrIdx = 0;

            for (int i = 0; i < text.Length; i++)
            {
                switch (text[i])
                {
                    // Expects the form "(A) op (B)", with one space on each side of op. Longer
                    // chains nest, as in "((A) & (B)) | (C)", where the first cage is itself
                    // evaluated by a recursive call.
                    case '(':
                        int z = i;
                        bool isTrue = IsButtonCmdIfTrue(GetNextCage(text, ref z));

                        // z sits just after the first ')'. In "(A) & (B)" that is the space, so z
                        // + 3 lands on the second '(' and z - 2 on the operator.
                        z += 3;

                        // '&' gives AND, and any other character gives OR. Both use short-circuit
                        // operators, so the second cage is skipped once the first decides.
                        if (text[z - 2] == '&')
                            return (isTrue && IsButtonCmdIfTrue(GetNextCage(text, ref z)));
                        else
                            return (isTrue || IsButtonCmdIfTrue(GetNextCage(text, ref z)));
                    case '|':
                        cmd = "";
                        for (int j = i + 1; j < text.Length; j++)
                        {
                            if (text[j] == '[')
                            {
                                // k points at the first character inside the bracket, and each
                                // GetBracketVal call leaves it just past the matching ']'.
                                int k = j + 1;

                                switch (cmd)
                                {
                                    case "isExist":
                                        profileId = (byte)GetBracketVal(text, ref k);
                                        return m_profile.IsExist(profileId);
                                    case "isLvlUnlock":
                                        // Level numbers in the script start at 1.
                                        // "|isLvlUnlock[3][1]" tests level index 2 for profile 1.
                                        // The cast to byte keeps only the low eight bits of the
                                        // profile number.
                                        idx = GetBracketVal(text, ref k) - 1;
                                        k += 1;
                                        profileId = (byte)GetBracketVal(text, ref k);
                                        return !m_profile.IsLvlLock(idx, profileId);
                                    case "isLvlLock":
                                        idx = GetBracketVal(text, ref k) - 1;
                                        k += 1;
                                        profileId = (byte)GetBracketVal(text, ref k);
                                        return m_profile.IsLvlLock(idx, profileId);
                                    case "isAwdUnlock":
                                        // Award numbers are used as written, with no 1 subtracted,
                                        // unlike levels and discounts.
                                        idx = GetBracketVal(text, ref k);
                                        k += 1;
                                        profileId = (byte)GetBracketVal(text, ref k);
                                        return !m_profile.IsAwdLock(idx, profileId);
                                    case "isAwdLock":
                                        idx = GetBracketVal(text, ref k);
                                        k += 1;
                                        profileId = (byte)GetBracketVal(text, ref k);
                                        return m_profile.IsAwdLock(idx, profileId);
                                    case "isAwdUnlockSelect":
                                        // The only argument is the profile, and the test applies
                                        // to that profile's current award selection.
                                        profileId = (byte)GetBracketVal(text, ref k);
                                        return !m_profile.IsAwdLockSelect(profileId);
                                    case "isAwdLockSelect":
                                        profileId = (byte)GetBracketVal(text, ref k);
                                        return m_profile.IsAwdLockSelect(profileId);
                                    case "isDctUnlock":
                                        // Like levels, discount numbers start at 1 in the script.
                                        idx = GetBracketVal(text, ref k) - 1;
                                        k += 1;
                                        profileId = (byte)GetBracketVal(text, ref k);
                                        return !m_profile.IsDctLock(idx, profileId);
                                    case "isDctLock":
                                        idx = GetBracketVal(text, ref k) - 1;
                                        k += 1;
                                        profileId = (byte)GetBracketVal(text, ref k);
                                        return m_profile.IsDctLock(idx, profileId);
                                    case "isUpgSelectUpgradable":
                                        profileId = (byte)GetBracketVal(text, ref k);
                                        // The condition holds only when IsUpgSelectUpgradable
                                        // returns 0.
                                        return (m_profile.IsUpgSelectUpgradable(profileId) == 0);
                                    case "isWpnLock":
                                    // Both names run the same weapon-lock test with the same
                                    // index.
                                    case "isTwrLock":
                                        idx = GetBracketVal(text, ref k);
                                        return m_profile.IsWpnLock(idx);
                                    case "isWpnUsed":
                                        idx = GetBracketVal(text, ref k);
                                        return m_profile.IsWpnUsed(idx);
                                    case "lvlScore":
                                        // Three adjacent brackets hold level, sub-level and
                                        // profile, and the first two start at 1.
                                        // "|lvlScore[2][3][0] > 1" compares GetLvlScore(1, 2, 0)
                                        // with 1.
                                        idx = GetBracketVal(text, ref k) - 1;
                                        k += 1;
                                        subLvlIdx = (byte)(GetBracketVal(text, ref k) - 1);
                                        k += 1;
                                        profileId = (byte)GetBracketVal(text, ref k);

                                        // Comparisons scan forward for the first '=', '!', '<'
                                        // or '>' after the brackets. The number after it is read
                                        // by GetLastValueInt, which drops spaces, so "= 3" and
                                        // "=3" are the same.
                                        for (int l = k; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetLvlScore(idx, subLvlIdx, profileId) == cond);
                                                // Everything after the operator goes into the
                                                // number, so not-equal is written as '!' alone, as
                                                // in "! 3". With "!= 3" the '=' would reach
                                                // int.Parse, which throws.
                                                case '!':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetLvlScore(idx, subLvlIdx, profileId) != cond);
                                                case '<':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetLvlScore(idx, subLvlIdx, profileId) < cond);
                                                case '>': 
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetLvlScore(idx, subLvlIdx, profileId) > cond);
                                            }
                                        }
                                        // If no operator follows, no value is returned. Control
                                        // then falls to the append below, cmd gains '[', and no
                                        // later case can match it.
                                        break;
                                    case "lvlSubScore":
                                        // Only sub-level and profile are given, and the sub-level
                                        // starts at 1.
                                        subLvlIdx = (byte)(GetBracketVal(text, ref k) - 1);
                                        k += 1;
                                        profileId = (byte)GetBracketVal(text, ref k);

                                        for (int l = k; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetSubLvlScore(subLvlIdx, profileId) == cond);
                                                case '!':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetSubLvlScore(subLvlIdx, profileId) != cond);
                                                case '<':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetSubLvlScore(subLvlIdx, profileId) < cond);
                                                case '>':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetSubLvlScore(subLvlIdx, profileId) > cond);
                                            }
                                        }
                                        break;
                                    case "upgSelect":
                                        // profileId is read only to move past the bracket. The test
                                        // compares the selection alone.
                                        profileId = (byte)GetBracketVal(text, ref k);

                                        for (int l = k; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.UpgSelect == cond);
                                                case '!':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.UpgSelect != cond);
                                                case '<':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.UpgSelect < cond);
                                                case '>':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.UpgSelect > cond);
                                            }
                                        }
                                        break;
                                    case "dctSelect":
                                        // As with upgSelect, the bracket is consumed only to move
                                        // k past it. The test compares DctSelect alone.
                                        profileId = (byte)GetBracketVal(text, ref k);

                                        for (int l = k; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.DctSelect == cond);
                                                case '!':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.DctSelect != cond);
                                                case '<':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.DctSelect < cond);
                                                case '>':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.DctSelect > cond);
                                            }
                                        }
                                        break;
                                    case "slotVal":
                                        // Slot numbers start at 1 in the script, so
                                        // "|slotVal[1][0] = 5" tests slot index 0 of profile 0.
                                        idx = GetBracketVal(text, ref k) - 1;
                                        k += 1;
                                        profileId = (byte)GetBracketVal(text, ref k);

                                        for (int l = k; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetSlotVal(idx, profileId) == cond);
                                                case '!':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetSlotVal(idx, profileId) != cond);
                                                case '<':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetSlotVal(idx, profileId) < cond);
                                                case '>':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetSlotVal(idx, profileId) > cond);
                                            }
                                        }
                                        break;
                                    case "twrType":
                                        // A single bracket holds the tower number, which starts at
                                        // 1. No profile is read.
                                        twrIdx = GetBracketVal(text, ref k) - 1;

                                        for (int l = k; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetTowerType(twrIdx) == cond);
                                                case '!':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetTowerType(twrIdx) != cond);
                                                case '<':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetTowerType(twrIdx) < cond);
                                                case '>':
                                                    k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GetTowerType(twrIdx) > cond);
                                            }
                                        }
                                        break;
                                }
                            }
                            else if (text[j] == ' ')
                            {
                                // This branch handles names followed by a space and no bracket.
                                // Those listed here expect an operator and a number later in the
                                // text, as in "|gameSpeed = 2".
                                int start = j + 1;

                                switch (cmd)
                                {
                                    case "sltSelect":
                                        for (int l = start; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    // Every case section in one switch shares a single
                                                    // scope, so each needs its own variable name (k, h,
                                                    // x, y).
                                                    int k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.SlotSelect == cond);
                                                case '!':
                                                    int h = l + 1;
                                                    cond = GetLastValueInt(text, ref h);
                                                    return (m_profile.SlotSelect != cond);
                                                case '<':
                                                    int x = l + 1;
                                                    cond = GetLastValueInt(text, ref x);
                                                    return (m_profile.SlotSelect < cond);
                                                case '>':
                                                    int y = l + 1;
                                                    cond = GetLastValueInt(text, ref y);
                                                    return (m_profile.SlotSelect > cond);
                                            }
                                        }
                                        break;
                                    case "gameSpeed":
                                        for (int l = start; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    int k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GameSpeed == cond);
                                                case '!':
                                                    int h = l + 1;
                                                    cond = GetLastValueInt(text, ref h);
                                                    return (m_profile.GameSpeed != cond);
                                                case '<':
                                                    int x = l + 1;
                                                    cond = GetLastValueInt(text, ref x);
                                                    return (m_profile.GameSpeed < cond);
                                                case '>':
                                                    int y = l + 1;
                                                    cond = GetLastValueInt(text, ref y);
                                                    return (m_profile.GameSpeed > cond);
                                            }
                                        }
                                        break;
                                    case "levelStar":
                                        for (int l = start; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    int k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    // The star count is fetched on each test through
                                                    // GetLevelStar, not read from a stored property.
                                                    return (m_profile.GetLevelStar() == cond);
                                                case '!':
                                                    int h = l + 1;
                                                    cond = GetLastValueInt(text, ref h);
                                                    return (m_profile.GetLevelStar() != cond);
                                                case '<':
                                                    int x = l + 1;
                                                    cond = GetLastValueInt(text, ref x);
                                                    return (m_profile.GetLevelStar() < cond);
                                                case '>':
                                                    int y = l + 1;
                                                    cond = GetLastValueInt(text, ref y);
                                                    return (m_profile.GetLevelStar() > cond);
                                            }
                                        }
                                        break;
                                    case "canNextWave":
                                        for (int l = start; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    int k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.CanNextWave == cond);
                                                case '!':
                                                    int h = l + 1;
                                                    cond = GetLastValueInt(text, ref h);
                                                    return (m_profile.CanNextWave != cond);
                                                case '<':
                                                    int x = l + 1;
                                                    cond = GetLastValueInt(text, ref x);
                                                    return (m_profile.CanNextWave < cond);
                                                case '>':
                                                    int y = l + 1;
                                                    cond = GetLastValueInt(text, ref y);
                                                    return (m_profile.CanNextWave > cond);
                                            }
                                        }
                                        break;
                                    case "canNextWaveUmbrella":
                                        for (int l = start; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    int k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.CanNextWaveUmbrella == cond);
                                                case '!':
                                                    int h = l + 1;
                                                    cond = GetLastValueInt(text, ref h);
                                                    return (m_profile.CanNextWaveUmbrella != cond);
                                                case '<':
                                                    int x = l + 1;
                                                    cond = GetLastValueInt(text, ref x);
                                                    return (m_profile.CanNextWaveUmbrella < cond);
                                                case '>':
                                                    int y = l + 1;
                                                    cond = GetLastValueInt(text, ref y);
                                                    return (m_profile.CanNextWaveUmbrella > cond);
                                            }
                                        }
                                        break;
                                    case "canNextWaveKnight":
                                        for (int l = start; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    int k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.CanNextWaveKnight == cond);
                                                case '!':
                                                    int h = l + 1;
                                                    cond = GetLastValueInt(text, ref h);
                                                    return (m_profile.CanNextWaveKnight != cond);
                                                case '<':
                                                    int x = l + 1;
                                                    cond = GetLastValueInt(text, ref x);
                                                    return (m_profile.CanNextWaveKnight < cond);
                                                case '>':
                                                    int y = l + 1;
                                                    cond = GetLastValueInt(text, ref y);
                                                    return (m_profile.CanNextWaveKnight > cond);
                                            }
                                        }
                                        break;
                                    case "canNextWaveWing":
                                        for (int l = start; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    int k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.CanNextWaveWing == cond);
                                                case '!':
                                                    int h = l + 1;
                                                    cond = GetLastValueInt(text, ref h);
                                                    return (m_profile.CanNextWaveWing != cond);
                                                case '<':
                                                    int x = l + 1;
                                                    cond = GetLastValueInt(text, ref x);
                                                    return (m_profile.CanNextWaveWing < cond);
                                                case '>':
                                                    int y = l + 1;
                                                    cond = GetLastValueInt(text, ref y);
                                                    return (m_profile.CanNextWaveWing > cond);
                                            }
                                        }
                                        break;
                                    case "gameMode":
                                        for (int l = start; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    int k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.GameMode == cond);
                                                case '!':
                                                    int h = l + 1;
                                                    cond = GetLastValueInt(text, ref h);
                                                    return (m_profile.GameMode != cond);
                                                case '<':
                                                    int x = l + 1;
                                                    cond = GetLastValueInt(text, ref x);
                                                    return (m_profile.GameMode < cond);
                                                case '>':
                                                    int y = l + 1;
                                                    cond = GetLastValueInt(text, ref y);
                                                    return (m_profile.GameMode > cond);
                                            }
                                        }
                                        break;
                                    case "enyIdx":
                                        for (int l = start; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    int k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    // "enyIdx" in the script maps to the profile's
                                                    // NewEnemyIdx.
                                                    return (m_profile.NewEnemyIdx == cond);
                                                case '!':
                                                    int h = l + 1;
                                                    cond = GetLastValueInt(text, ref h);
                                                    return (m_profile.NewEnemyIdx != cond);
                                                case '<':
                                                    int x = l + 1;
                                                    cond = GetLastValueInt(text, ref x);
                                                    return (m_profile.NewEnemyIdx < cond);
                                                case '>':
                                                    int y = l + 1;
                                                    cond = GetLastValueInt(text, ref y);
                                                    return (m_profile.NewEnemyIdx > cond);
                                            }
                                        }
                                        break;
                                    case "upgIdx":
                                        for (int l = start; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    int k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    return (m_profile.UpgIdx == cond);
                                                case '!':
                                                    int h = l + 1;
                                                    cond = GetLastValueInt(text, ref h);
                                                    return (m_profile.UpgIdx != cond);
                                                case '<':
                                                    int x = l + 1;
                                                    cond = GetLastValueInt(text, ref x);
                                                    return (m_profile.UpgIdx < cond);
                                                case '>':
                                                    int y = l + 1;
                                                    cond = GetLastValueInt(text, ref y);
                                                    return (m_profile.UpgIdx > cond);
                                            }
                                        }
                                        break;
                                    case "newTwrIdx":
                                        for (int l = start; l < text.Length; l++)
                                        {
                                            switch (text[l])
                                            {
                                                case '=':
                                                    int k = l + 1;
                                                    cond = GetLastValueInt(text, ref k);
                                                    // "newTwrIdx" maps to the profile's newTowerIdx
                                                    // field.
                                                    return (m_profile.newTowerIdx == cond);
                                                case '!':
                                                    int h = l + 1;
                                                    cond = GetLastValueInt(text, ref h);
                                                    return (m_profile.newTowerIdx != cond);
                                                case '<':
                                                    int x = l + 1;
                                                    cond = GetLastValueInt(text, ref x);
                                                    return (m_profile.newTowerIdx < cond);
                                                case '>':
                                                    int y = l + 1;
                                                    cond = GetLastValueInt(text, ref y);
                                                    return (m_profile.newTowerIdx > cond);
                                            }
                                        }
                                        break;
                                }
                                // This leaves the name loop. A name with no comparison, such as
                                // "isCaps", reaches the switch below complete, and so does a
                                // listed name that found no operator.
                                break;
                            }

                            // Characters other than a space are appended here, including a '['
                            // whose case returned nothing.
                            cmd += text[j];
                        }

                        // This is reached after a space or at the end of the text, with a name
                        // that had no bracket.
                        switch (cmd)
                        {
                            // In this position profileId is still 0, because no bracket set it.
                            case "isExist":
                                return m_profile.IsExist(profileId);
                            case "isModeNormalUnlock":
                                // profileId is still 0 here as well.
                                return m_profile.IsModeNormalUnlock(profileId);
                            case "isCaps":
                                return m_profile.isKeyCap;
                            case "isSyb":
                                return m_profile.isKeySyb;
                            case "addUserName":
                                // The result of AddUserName is used directly as the condition's
                                // value.
                                return m_profile.AddUserName(); 
                        }
                        // If nothing matched, the outer scan continues from the next character, so
                        // a later '|' or '(' can still decide.
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads every remaining character except spaces and moves startAt to the end. A comparison
        /// must therefore be the last thing in its text. The leading "0" makes an empty tail parse
        /// as 0, and turns "12" into "012", which is 12.
        /// </summary>
        protected int GetLastValueInt(string text, ref int startAt)
        {
            string cond = "0";

            while (startAt < text.Length)
            {
                if (text[startAt] != ' ')
                    cond += text[startAt];

                startAt++;
            }

            return int.Parse(cond);
        }

        /// <summary>
        /// Reads up to the next ']' and leaves startAt just past it. For "[12]" starting after '[',
        /// the result is 12. "[]" gives 0 through the leading "0", and without a ']' the rest of
        /// the text is parsed.
        /// </summary>
        protected int GetBracketVal(string text, ref int startAt)
        {
            string cond = "0";

            while (startAt < text.Length)
            {
                if (text[startAt] == ']')
                {
                    startAt++;
                    return int.Parse(cond);
                }
                else
                    cond += text[startAt];

                startAt++;
            }

            return int.Parse(cond);
        }

        /// <summary>
        /// Returns the text between the first '(' at or after startAt and its matching ')', then
        /// moves startAt just past that ')'. For "\if ((|a) &amp; (|b))" starting at index 4, the
        /// result is "(|a) &amp; (|b)".
        /// </summary>
        protected string GetNextCage(string text, ref int startAt)
        {
            string ret = "";
            int cageLvl = 0, cageStart = -1;

            for (int i = startAt; i < text.Length; i++)
            {
                switch (text[i])
                {
                    case '(':
                        cageStart = i;
                        // Setting i to the end stops the search at the first '('.
                        i = text.Length;
                        break;
                }
            }

            // Without a '(' the result is empty and startAt is unchanged, which callers evaluate
            // as false.
            if (cageStart < 0)
                return "";

            for (int i = cageStart + 1; i < text.Length; i++)
            {
                switch (text[i])
                {
                    case '(':
                        ret += text[i];
                        // Inner parentheses are kept in the result. The depth only decides which
                        // ')' closes the cage.
                        cageLvl++;
                        break;
                    case ')':
                        if (cageLvl == 0)
                        {
                            startAt = i + 1;
                            return ret;
                        }
                        else
                        {
                            ret += text[i];
                            cageLvl--;
                        }
                        break;
                    default:
                        ret += text[i];
                        break;
                }
            }

            // If no matching ')' exists, the rest of the text is returned and startAt is not
            // moved.
            return ret;
        }

        //
        // Attributes: --------------------------------------------
        //

        protected Profile m_profile;
    }
}
