/// <summary>
/// Static storage that keeps card data across scene loads for Room and PersonCenter. Four-slot
/// arrays hold each player's name, score and up, middle and down hands as space-separated strings,
/// and into_player_card flattens these into the 52-slot player_card, 13 slots per player. _card and
/// cardfixall hold the dealt and arranged card strings, which into_card and into_fixcard split into
/// card and cardfix. stringchangeint maps a card code to a number from 1 to 52.
/// </summary>
public static class StaticCard
{
    public static string[] player_name = new string[4];
    public static string[] player_score = new string[4];
    public static string[] player_cardup = new string[4];
    public static string[] player_cardmiddle = new string[4];
    public static string[] player_carddown = new string[4];
    public static string[] player_card = new string[52];

    public static string[] card;
    public static string _card;
    public static string[] _cardfixone;
    public static string[] cardfix;
    public static string cardfixall;
    public static string _cardup;
    public static string _cardmiddle;
    public static string _carddown;
    public static int stringchangeint(string str)
    {
        // The first character picks a block of 13: '&' 0, '#' 13, '$' 26 and '*' 39. The rest is
        // the rank: A 1, 2 to 10 as digits, J 11, Q 12, K 13. So "$Q" gives 38 and "#10" gives 23.
        // A code starting with one of these symbols must have a second character, because str[1]
        // is read.
        if (str[0] == '&')
        {
            if (str[1] == 'A')
            {
                return 1;
            }
            if (str[1] == 'J')
            {
                return 11;
            }
            if (str[1] == 'Q')
            {
                return 12;
            }
            if (str[1] == 'K')
            {
                return 13;
            }
            // The whole remainder is compared, so "10" matches, while "1" or "11" does not.
            for (int i = 2; i < 11; i++)
            {
                if (str.Substring(1) == i.ToString())
                {
                    return i;
                }
            }
        }
        else if (str[0] == '#')
        {
            if (str[1] == 'A')
            {
                return 14;
            }
            if (str[1] == 'J')
            {
                return 24;
            }
            if (str[1] == 'Q')
            {
                return 25;
            }
            if (str[1] == 'K')
            {
                return 26;
            }
            for (int i = 2; i < 11; i++)
            {
                if (str.Substring(1) == i.ToString())
                {
                    return i + 13;
                }
            }
        }
        else if (str[0] == '$')
        {
            if (str[1] == 'A')
            {
                return 27;
            }
            if (str[1] == 'J')
            {
                return 37;
            }
            if (str[1] == 'Q')
            {
                return 38;
            }
            if (str[1] == 'K')
            {
                return 39;
            }
            for (int i = 2; i < 11; i++)
            {
                if (str.Substring(1) == i.ToString())
                {
                    return i + 26;
                }
            }
        }
        else if (str[0] == '*')
        {
            if (str[1] == 'A')
            {
                return 40;
            }
            if (str[1] == 'J')
            {
                return 50;
            }
            if (str[1] == 'Q')
            {
                return 51;
            }
            if (str[1] == 'K')
            {
                return 52;
            }
            for (int i = 2; i < 11; i++)
            {
                if (str.Substring(1) == i.ToString())
                {
                    return i + 39;
                }
            }
        }
        // Any other symbol or rank falls through to 0, outside the 1 to 52 range.
        return 0;
    }
    public static void into_player_card()
    {
        int j = 0;
        for (int i = 0; i < 4; i++)
        {
            // Player i fills slots 13*i to 13*i+12 with three up, five middle and five down codes,
            // so player 2 uses 26–28, 29–33 and 34–38. Each string is split on single spaces and
            // must give at least 3, 5 and 5 tokens; extra tokens are ignored.
            j = 13 * i;
            string[] cardu = player_cardup[i].Split(' ');
            string[] cardm = player_cardmiddle[i].Split(' ');
            string[] cardd = player_carddown[i].Split(' ');
            for (int op = 0; op < 3; op++)
            {
                player_card[j] = cardu[op];
                j++;
            }
            for (int op = 0; op < 5; op++)
            {
                player_card[j] = cardm[op];
                j++;
            }
            for (int op = 0; op < 5; op++)
            {
                player_card[j] = cardd[op];
                j++;
            }
        }
    }   
    public static void into_card()
    {
        // Splits on single spaces, so doubled spaces produce empty entries.
        card = _card.Split(' ');
    }
    public static void into_fixcard()
    {
        
        // cardfix must already hold an array with at least three slots. Tokens 0–2, 3–7 and 8–12
        // of the script's last output line become the three hands, so at least 13 space-separated
        // codes are needed.
        _cardfixone = cardfixall.Split(' ');
        cardfix[0] = _cardfixone[0] + " " + _cardfixone[1] + " " + _cardfixone[2];
        UnityEngine.Debug.Log(cardfix[0]);
        cardfix[1] = _cardfixone[3] + " " + _cardfixone[4] + " " + _cardfixone[5] + " " + _cardfixone[6] + " " + _cardfixone[7];
        cardfix[2] = _cardfixone[8] + " " + _cardfixone[9] + " " + _cardfixone[10] + " " + _cardfixone[11] + " " + _cardfixone[12];
    }
}
