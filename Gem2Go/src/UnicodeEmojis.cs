/*
 * Exposes named emoji as strings built from Unicode code points, plus a helper that turns a
 * two-letter country code into a flag emoji. Every property is expression-bodied, so each read
 * calls char.ConvertFromUtf32 again and returns a new string rather than a cached one. Code points
 * above 0xFFFF become a UTF-16 surrogate pair, so those strings have Length 2, while the few in
 * the 0x2xxx range are a single char. The flag properties go through IsoCountryCodeToFlagEmoji,
 * which maps each letter onto the regional indicator block. The class keeps no state, so members
 * can be read in any order.
 */
using System;
using System.Linq;
	
namespace Gem2Go
{
    /// <summary>
    /// Being static and non-generic is what lets this class also host the extension method at its
    /// end; members are read as UnicodeEmojis.name.
    /// </summary>
    public static class UnicodeEmojis
    {
        //https://emojipedia.org/emoji/

        public static string thinkFace => char.ConvertFromUtf32(0x1F914);
        /// <summary>
        /// Hex digit case does not matter, so 0x1f527 is the same int as 0x1F527.
        /// </summary>
        public static string wrench => char.ConvertFromUtf32(0x1f527);
        public static string mobilePhone => char.ConvertFromUtf32(0x1F4F1);
        /// <summary>
        /// Computed on every read from the letters "at", giving the regional indicators for A and
        /// T: two code points, four UTF-16 chars in all.
        /// </summary>
        public static string flagAustria => IsoCountryCodeToFlagEmoji("at");
        /// <summary>
        /// 0x2705 lies in the Basic Multilingual Plane, so this string is one char long, unlike the
        /// surrogate-pair entries around it.
        /// </summary>
        public static string checkSqare => char.ConvertFromUtf32(0x2705);

        public static string partyPopper => char.ConvertFromUtf32(0x1F389);
        public static string satelite => char.ConvertFromUtf32(0x1F6F0);
        public static string hotBeverage => char.ConvertFromUtf32(0x2615);
        public static string house => char.ConvertFromUtf32(0x1F3E0);

        /// <summary>
        /// Each read of these allocates a fresh string, but == and Equals compare by content, so
        /// two reads of the same property still compare equal.
        /// </summary>
        public static string grinningFace => char.ConvertFromUtf32(0x1F600);
        public static string slightySmilingFace => char.ConvertFromUtf32(0x1F642);
        public static string winkingFace => char.ConvertFromUtf32(0x1F609);
        public static string smileyHeartEyes => char.ConvertFromUtf32(0x1F60D);
        public static string smileyStarEyes => char.ConvertFromUtf32(0x1F929);
        public static string moneyFace => char.ConvertFromUtf32(0x1F911);
        public static string partyFace => char.ConvertFromUtf32(0x1F973);
        public static string smileySunglasses => char.ConvertFromUtf32(0x1F60E);
        public static string slightyFrowningFace => char.ConvertFromUtf32(0x1F641);
        public static string pileOfPoo => char.ConvertFromUtf32(0x1F4A9);

        /// <summary>
        /// 0x2764 is a single BMP char, and no variation selector is appended, so the string holds
        /// exactly this one code point.
        /// </summary>
        public static string redHeart => char.ConvertFromUtf32(0x2764);

        public static string hundredPoints => char.ConvertFromUtf32(0x1F4AF);
        public static string bomb => char.ConvertFromUtf32(0x1F4A3);
        public static string thumpsUp => char.ConvertFromUtf32(0x1F44D);
        public static string thumpsDown => char.ConvertFromUtf32(0x1F44E);
        public static string clappingHands => char.ConvertFromUtf32(0x1F44F);
        public static string raisingHands => char.ConvertFromUtf32(0x1F64C);
        public static string flexedBiceps => char.ConvertFromUtf32(0x1F4AA);
        public static string snowboarder => char.ConvertFromUtf32(0x1F3C2);
        /// <summary>
        /// 0x26F7 and the other 0x2xxx values in this list fit in one char, so string lengths here
        /// are 1 or 2 depending on the code point, not on the emoji.
        /// </summary>
        public static string skier => char.ConvertFromUtf32(0x26F7);
        public static string personGolfing => char.ConvertFromUtf32(0x1F3CC);
        public static string personSwimming => char.ConvertFromUtf32(0x1F3CA);
        public static string basketballPlayer => char.ConvertFromUtf32(0x26F9);
        public static string personLiftingWeight => char.ConvertFromUtf32(0x1F3CB);
        public static string biker => char.ConvertFromUtf32(0x1F6B4);
        public static string personJuggling => char.ConvertFromUtf32(0x1F939);
        public static string personInBed => char.ConvertFromUtf32(0x1F6CC);
        public static string monkeyFace => char.ConvertFromUtf32(0x1F435);
        public static string monkey => char.ConvertFromUtf32(0x1F412);
        public static string dog => char.ConvertFromUtf32(0x1F415);
        public static string cat => char.ConvertFromUtf32(0x1F408);
        public static string horse => char.ConvertFromUtf32(0x1F40E);
        public static string unicorn => char.ConvertFromUtf32(0x1F984);
        public static string cowFace => char.ConvertFromUtf32(0x1F42E);
        public static string cow => char.ConvertFromUtf32(0x1F404);
        public static string pig => char.ConvertFromUtf32(0x1F416);
        public static string sheep => char.ConvertFromUtf32(0x1F411);
        public static string goat => char.ConvertFromUtf32(0x1F410);
        public static string elephant => char.ConvertFromUtf32(0x1F418);
        public static string mouse => char.ConvertFromUtf32(0x1F401);
        public static string rabbit => char.ConvertFromUtf32(0x1F407);
        public static string hedgehog => char.ConvertFromUtf32(0x1F994);
        public static string bear => char.ConvertFromUtf32(0x1F43B);
        public static string panda => char.ConvertFromUtf32(0x1F43C);
        public static string chicken => char.ConvertFromUtf32(0x1F425);
        public static string penguin => char.ConvertFromUtf32(0x1F427);
        public static string dove => char.ConvertFromUtf32(0x1F54A);
        public static string duck => char.ConvertFromUtf32(0x1F986);
        public static string frog => char.ConvertFromUtf32(0x1F438);
        public static string turtle => char.ConvertFromUtf32(0x1F422);
        public static string whale => char.ConvertFromUtf32(0x1F40B);
        public static string fish => char.ConvertFromUtf32(0x1F41F);
        public static string shark => char.ConvertFromUtf32(0x1F988);
        public static string octupus => char.ConvertFromUtf32(0x1F419);
        public static string rose => char.ConvertFromUtf32(0x1F339);
        public static string evergreenTree => char.ConvertFromUtf32(0x1F332);
        public static string sunflower => char.ConvertFromUtf32(0x1F33B);
        public static string palmTree => char.ConvertFromUtf32(0x1F334);
        public static string cactus => char.ConvertFromUtf32(0x1F335);
        public static string shamrock => char.ConvertFromUtf32(0x2618);
        public static string watermelon => char.ConvertFromUtf32(0x1F349);
        public static string banana => char.ConvertFromUtf32(0x1F34C);
        public static string pineapple => char.ConvertFromUtf32(0x1F34D);
        public static string redApple => char.ConvertFromUtf32(0x1F34E);
        public static string pear => char.ConvertFromUtf32(0x1F350);
        public static string strawberry => char.ConvertFromUtf32(0x1F353);
        public static string tomato => char.ConvertFromUtf32(0x1F345);
        public static string carrot => char.ConvertFromUtf32(0x1F955);
        public static string potato => char.ConvertFromUtf32(0x1F954);
        public static string cucumber => char.ConvertFromUtf32(0x1F952);
        public static string whiteBread => char.ConvertFromUtf32(0x1F35E);
        public static string pretzel => char.ConvertFromUtf32(0x1F968);
        public static string cheese => char.ConvertFromUtf32(0x1F9C0);
        public static string steak => char.ConvertFromUtf32(0x1F969);
        public static string burger => char.ConvertFromUtf32(0x1F354);
        public static string frenchFries => char.ConvertFromUtf32(0x1F35F);
        public static string pizza => char.ConvertFromUtf32(0x1F355);
        public static string egg => char.ConvertFromUtf32(0x1F95A);
        public static string popcorn => char.ConvertFromUtf32(0x1F37F);
        public static string greenSalad => char.ConvertFromUtf32(0x1F957);
        public static string spaghetti => char.ConvertFromUtf32(0x1F35D);
        public static string sushi => char.ConvertFromUtf32(0x1F363);
        public static string iceCream => char.ConvertFromUtf32(0x1F368);
        public static string cookie => char.ConvertFromUtf32(0x1F36A);
        public static string chocolate => char.ConvertFromUtf32(0x1F36B);
        public static string glassOfMilk => char.ConvertFromUtf32(0x1F95B);
        public static string beer => char.ConvertFromUtf32(0x1F37A);
        public static string cutlery => char.ConvertFromUtf32(0x1F37D);
        public static string worldMap => char.ConvertFromUtf32(0x1F5FA);
        public static string mountain => char.ConvertFromUtf32(0x26F0);
        public static string hospital => char.ConvertFromUtf32(0x1F3E5);
        public static string bank => char.ConvertFromUtf32(0x1F3E6);
        public static string school => char.ConvertFromUtf32(0x1F3EB);
        public static string church => char.ConvertFromUtf32(0x26EA);
        public static string train => char.ConvertFromUtf32(0x1F686);
        public static string bus => char.ConvertFromUtf32(0x1F68C);
        public static string ambulance => char.ConvertFromUtf32(0x1F691);
        public static string fireEngine => char.ConvertFromUtf32(0x1F692);
        public static string police => char.ConvertFromUtf32(0x1F693);
        public static string tractor => char.ConvertFromUtf32(0x1F69C);
        public static string motorcycle => char.ConvertFromUtf32(0x1f3cd);
        public static string airplane => char.ConvertFromUtf32(0x2708);
        public static string rocket => char.ConvertFromUtf32(0x1F680);
        public static string watch => char.ConvertFromUtf32(0x231A);
        public static string sun => char.ConvertFromUtf32(0x2600);
        public static string star => char.ConvertFromUtf32(0x2B50);
        public static string cloud => char.ConvertFromUtf32(0x2601);
        public static string highVoltage => char.ConvertFromUtf32(0x26A1);
        public static string snowman => char.ConvertFromUtf32(0x2603);
        public static string fire => char.ConvertFromUtf32(0x1F525);
        public static string sparkles => char.ConvertFromUtf32(0x2728);
        public static string gift => char.ConvertFromUtf32(0x1F381);
        public static string trophy => char.ConvertFromUtf32(0x1F3C6);
        public static string soccerBall => char.ConvertFromUtf32(0x26BD);
        public static string videoGamecontroller => char.ConvertFromUtf32(0x1F3AE);
        public static string teddyBear => char.ConvertFromUtf32(0x1F9F8);
        public static string performingArts => char.ConvertFromUtf32(0x1F3AD);
        public static string artistPalette => char.ConvertFromUtf32(0x1F3A8);
        public static string glasses => char.ConvertFromUtf32(0x1F453);
        public static string sunglasses => char.ConvertFromUtf32(0x1F576);
        public static string bikini => char.ConvertFromUtf32(0x1F459);
        /// <summary>
        /// Whether a code point like this one shows as a picture depends on the device's emoji
        /// font; the string itself is built the same way everywhere.
        /// </summary>
        public static string shorts => char.ConvertFromUtf32(0x1fa73);
        public static string handbag => char.ConvertFromUtf32(0x1F45C);
        public static string backpack => char.ConvertFromUtf32(0x1F392);
        public static string shoppingBags => char.ConvertFromUtf32(0x1F6CD);
        public static string boots => char.ConvertFromUtf32(0x1F97E);
        public static string highHeel => char.ConvertFromUtf32(0x1F460);
        public static string crown => char.ConvertFromUtf32(0x1F451);
        public static string diamant => char.ConvertFromUtf32(0x1F48E);
        public static string mutedSpeaker => char.ConvertFromUtf32(0x1F507);
        public static string bell => char.ConvertFromUtf32(0x1F514);
        public static string muscialNote => char.ConvertFromUtf32(0x1F3B5);
        public static string headphone => char.ConvertFromUtf32(0x1F3A7);
        public static string microphone => char.ConvertFromUtf32(0x1F3A4);
        public static string mobilePhoneWithArrow => char.ConvertFromUtf32(0x1F4F2);
        public static string telephone => char.ConvertFromUtf32(0x260E);
        public static string battery => char.ConvertFromUtf32(0x1F50B);
        public static string laptop => char.ConvertFromUtf32(0x1F4BB);
        public static string desktopComputer => char.ConvertFromUtf32(0x1F5A5);
        public static string printer => char.ConvertFromUtf32(0x1F5A8);
        public static string keyboard => char.ConvertFromUtf32(0x2328);
        public static string computerMouse => char.ConvertFromUtf32(0x1F5B1);
        public static string movieCamera => char.ConvertFromUtf32(0x1F3A5);
        public static string television => char.ConvertFromUtf32(0x1F4FA);
        public static string camera => char.ConvertFromUtf32(0x1F4F7);
        public static string lightBulb => char.ConvertFromUtf32(0x1F4A1);
        public static string flashlight => char.ConvertFromUtf32(0x1F526);
        public static string closedBook => char.ConvertFromUtf32(0x1F4D5);
        public static string openBook => char.ConvertFromUtf32(0x1F4D6);
        public static string newspaper => char.ConvertFromUtf32(0x1F4F0);
        public static string moneyBag => char.ConvertFromUtf32(0x1F4B0);
        public static string euroBanknote => char.ConvertFromUtf32(0x1F4B6);
        public static string creditCard => char.ConvertFromUtf32(0x1F4B3);
        public static string envelope => char.ConvertFromUtf32(0x2709);
        public static string package => char.ConvertFromUtf32(0x1F4E6);
        public static string postbox => char.ConvertFromUtf32(0x1F4EE);
        public static string pencil => char.ConvertFromUtf32(0x270F);
        public static string calendar => char.ConvertFromUtf32(0x1F4C5);
        public static string roundPushpin => char.ConvertFromUtf32(0x1F4CD);
        public static string paperclip => char.ConvertFromUtf32(0x1F4CE);
        public static string scissors => char.ConvertFromUtf32(0x2702);
        public static string wastebasket => char.ConvertFromUtf32(0x1F5D1);
        public static string locked => char.ConvertFromUtf32(0x1F512);
        public static string unlocked => char.ConvertFromUtf32(0x1F513);
        public static string key => char.ConvertFromUtf32(0x1F511);
        public static string oldKey => char.ConvertFromUtf32(0x1F5DD);
        public static string hammer => char.ConvertFromUtf32(0x1F528);
        public static string axe => char.ConvertFromUtf32(0x1FA93);
        public static string pick => char.ConvertFromUtf32(0x26CF);
        public static string gear => char.ConvertFromUtf32(0x2699);
        public static string toolbox => char.ConvertFromUtf32(0x1F9F0);
        public static string magnet => char.ConvertFromUtf32(0x1F9F2);
        public static string pill => char.ConvertFromUtf32(0x1F48A);
        public static string toiletPaper => char.ConvertFromUtf32(0x1F9FB);
        public static string shoppingCart => char.ConvertFromUtf32(0x1F6D2);
        public static string cigarette => char.ConvertFromUtf32(0x1F6AC);
        public static string mensRoom => char.ConvertFromUtf32(0x1F6B9);
        public static string womensRoom => char.ConvertFromUtf32(0x1F6BA);
        public static string restroom => char.ConvertFromUtf32(0x1F6BB);
        public static string waterCloset => char.ConvertFromUtf32(0x1F6BE);
        public static string warning => char.ConvertFromUtf32(0x26A0);
        public static string noEntry => char.ConvertFromUtf32(0x26D4);
        public static string noSmoking => char.ConvertFromUtf32(0x1F6AD);
        public static string soonArrow => char.ConvertFromUtf32(0x1F51C);
        public static string topArrow => char.ConvertFromUtf32(0x1F51D);
        public static string recyclingSymbol => char.ConvertFromUtf32(0x267B);
        public static string chequeredFlag => char.ConvertFromUtf32(0x1F3C1);
        /// <summary>
        /// 0x1F3F3 is a single code point, whereas the country flags below are pairs of letter
        /// indicators.
        /// </summary>
        public static string whiteFlag => char.ConvertFromUtf32(0x1F3F3);
        /// <summary>
        /// "de" becomes D (0x44) + 0x1F1A5 = 0x1F1E9 and E (0x45) + 0x1F1A5 = 0x1F1EA.
        /// </summary>
        public static string flagGermany => IsoCountryCodeToFlagEmoji("de");
        /// <summary>
        /// "eu" yields the indicator pair for E and U, 0x1F1EA and 0x1F1FA, built by the same
        /// letter shift as the country codes.
        /// </summary>
        public static string flagEuropeanUnion => IsoCountryCodeToFlagEmoji("eu");
        public static string flagItaly => IsoCountryCodeToFlagEmoji("it");
        /// <summary>
        /// "us" yields U at 0x1F1FA and S (0x53) at 0x1F1F8.
        /// </summary>
        public static string flagUnitedStates => IsoCountryCodeToFlagEmoji("us");

        /// <summary>
        /// As an extension method it can be called as "at".IsoCountryCodeToFlagEmoji(). Each char
        /// is upper-cased and shifted by 0x1F1A5, which moves 'A' (0x41) to 0x1F1E6, the first
        /// regional indicator, and 'Z' (0x5A) to 0x1F1FF, the last; string.Concat joins the
        /// per-letter strings. An empty string returns an empty string and null throws in ToUpper.
        /// Other characters still convert without error, since the sum stays between 0x1F1A5 and
        /// 0x2F1A4, but they fall outside the indicator block and give no flag.
        /// </summary>
        public static string IsoCountryCodeToFlagEmoji(this string country)
            => string.Concat(country.ToUpper().Select(x => char.ConvertFromUtf32(x + 0x1F1A5)));
    }
}
