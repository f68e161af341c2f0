using System.Collections.Generic;

namespace SelveRen.App.Views.Controls
{
    /// <summary>
    /// Static class with no instances: the only state is the three dictionaries behind the
    /// properties, and every caller in the program shares that one set.
    /// </summary>
    public static class FontIconCollections
    {
        /// <summary>
        /// Keys here are "fas-" followed by an icon name. The property has no setter, so the
        /// dictionary reference can't be swapped out after the static constructor, but the
        /// Dictionary itself can still be changed: a caller that adds or removes an entry changes
        /// it for every other reader. Lookups use the default string comparer, which is ordinal and
        /// case-sensitive, so "FAS-bed" is not found. The indexer throws KeyNotFoundException for
        /// an unknown key and ArgumentNullException for a null key. TryGetValue returns false for
        /// an unknown key.
        /// </summary>
        public static Dictionary<string, char> FontAwesomeSolidIcons { get; }

        public static Dictionary<string, char> FontAwesomeRegularIcons { get; }

        /// <summary>
        /// Third copy of the list, keyed with "fal-". Because all three tables come from one
        /// method, adding a name to RegisterFontawesomeIcons adds it under all three prefixes. An
        /// entry meant for only one table would have to be added to that dictionary directly, after
        /// the register calls.
        /// </summary>
        public static Dictionary<string, char> FontAwesomeLightIcons { get; }

        /// <summary>
        /// The runtime runs this static constructor once, before the first access to any of the
        /// three properties. If anything in it throws, for instance a duplicate key inside
        /// RegisterFontawesomeIcons, callers get a TypeInitializationException. Every later access
        /// to the class throws again, so none of the three tables can be used for the rest of the
        /// run.
        /// </summary>
        static FontIconCollections()
        {
            // The dictionaries must exist before the register calls below.
            // RegisterFontawesomeIcons calls Add on whatever instance it is given, so a null
            // collection would fail on the first Add with a NullReferenceException. No initial
            // capacity is given, so each table grows by resizing as entries are added.
            FontAwesomeSolidIcons = new Dictionary<string, char>();
            FontAwesomeRegularIcons = new Dictionary<string, char>();
            FontAwesomeLightIcons = new Dictionary<string, char>();

            // Each call writes only to the dictionary passed in, so the order of these three calls
            // has no effect on the result. A call that threw part way would leave its table partly
            // filled, but the failed static constructor makes the class unusable anyway.
            RegisterFontawesomeIcons(FontAwesomeSolidIcons, "fas");
            RegisterFontawesomeIcons(FontAwesomeRegularIcons, "far");
            RegisterFontawesomeIcons(FontAwesomeLightIcons, "fal");
        }

        private static void RegisterFontawesomeIcons(Dictionary<string, char> collection, string prefix)
        {
            // Keys are built by string interpolation at run time, so the compiler can't catch a
            // misspelled name here. A typo only shows up later, as a failed lookup by whichever
            // caller asks for the intended name.
            collection.Add($"{prefix}-address-book", '\uF2B9');
            collection.Add($"{prefix}-address-card", '\uF2BB');
            collection.Add($"{prefix}-adjust", '\uF042');
            collection.Add($"{prefix}-align-center", '\uF037');
            collection.Add($"{prefix}-align-justify", '\uF039');
            collection.Add($"{prefix}-align-left", '\uF036');
            collection.Add($"{prefix}-align-right", '\uF038');
            collection.Add($"{prefix}-ambulance", '\uF0F9');
            collection.Add($"{prefix}-american-sign-language-interpreting", '\uF2A3');
            collection.Add($"{prefix}-anchor", '\uF13D');
            collection.Add($"{prefix}-angle-double-down", '\uF103');
            collection.Add($"{prefix}-angle-double-left", '\uF100');
            collection.Add($"{prefix}-angle-double-right", '\uF101');
            collection.Add($"{prefix}-angle-double-up", '\uF102');
			collection.Add($"{prefix}-angle-down", '\uF107');
			collection.Add($"{prefix}-angle-left", '\uF104');
			collection.Add($"{prefix}-angle-right", '\uF105');
			collection.Add($"{prefix}-angle-up", '\uF106');
			collection.Add($"{prefix}-archive", '\uF187');
            collection.Add($"{prefix}-arrow-alt-circle-down", '\uF358');
            collection.Add($"{prefix}-arrow-alt-circle-left", '\uF359');
            collection.Add($"{prefix}-arrow-alt-circle-right", '\uF35A');
            collection.Add($"{prefix}-arrow-alt-circle-up", '\uF35B');
            collection.Add($"{prefix}-arrow-circle-down", '\uF0AB');
            collection.Add($"{prefix}-arrow-circle-left", '\uF0A8');
            collection.Add($"{prefix}-arrow-circle-right", '\uF0A9');
            collection.Add($"{prefix}-arrow-circle-up", '\uF0AA');
            collection.Add($"{prefix}-arrow-down", '\uF063');
            collection.Add($"{prefix}-arrow-left", '\uF060');
			collection.Add($"{prefix}-arrow-right", '\uF061');
			collection.Add($"{prefix}-arrow-up", '\uF062');
			collection.Add($"{prefix}-arrows-alt", '\uF0B2');
			collection.Add($"{prefix}-arrows-alt-v", '\uF338');
			collection.Add($"{prefix}-assistive-listening-systems", '\uF2A2');
			collection.Add($"{prefix}-asterisk", '\uF069');
			collection.Add($"{prefix}-at", '\uF1FA');
			collection.Add($"{prefix}-audio-description", '\uF29E');
			collection.Add($"{prefix}-backward", '\uF04A');
			collection.Add($"{prefix}-balance-scale", '\uF24E');
			collection.Add($"{prefix}-ban", '\uF05E');
			collection.Add($"{prefix}-barcode", '\uF02A');
			collection.Add($"{prefix}-bars", '\uF0C9');
			collection.Add($"{prefix}-baseball-ball", '\uF433');
			collection.Add($"{prefix}-basketball-ball", '\uF434');
			collection.Add($"{prefix}-bath", '\uF2CD');
			collection.Add($"{prefix}-battery-empty", '\uF244');
			collection.Add($"{prefix}-battery-full", '\uF240');
			collection.Add($"{prefix}-battery-half", '\uF242');
			collection.Add($"{prefix}-battery-quarter", '\uF243');
            collection.Add($"{prefix}-battery-three-quarters", '\uF241');
            collection.Add($"{prefix}-bed", '\uF236');
			collection.Add($"{prefix}-beer", '\uF0FC');
			collection.Add($"{prefix}-bell", '\uF0F3');
			collection.Add($"{prefix}-bell-slash", '\uF1F6');
			collection.Add($"{prefix}-bicycle", '\uF206');
			collection.Add($"{prefix}-binoculars", '\uF1E5');
            collection.Add($"{prefix}-birthday-cake", '\uF1FD');
            collection.Add($"{prefix}-blind", '\uF29D');
			collection.Add($"{prefix}-bold", '\uF032');
			collection.Add($"{prefix}-bolt", '\uF0E7');
			collection.Add($"{prefix}-bomb", '\uF1E2');
			collection.Add($"{prefix}-book", '\uF02D');
			collection.Add($"{prefix}-bookmark", '\uF02E');
            collection.Add($"{prefix}-bowling-ball", '\uF436');
            collection.Add($"{prefix}-braille", '\uF2A1');
            collection.Add($"{prefix}-briefcase", '\uF0B1');
            collection.Add($"{prefix}-briefcase-medical", '\uF469');
            collection.Add($"{prefix}-bug", '\uF188');
            collection.Add($"{prefix}-building", '\uF1AD');
            collection.Add($"{prefix}-bullhorn", '\uF0A1');
            collection.Add($"{prefix}-bullseye", '\uF140');
            collection.Add($"{prefix}-bus", '\uF207');
            collection.Add($"{prefix}-calculator", '\uF1EC');
            collection.Add($"{prefix}-calendar", '\uF133');
            collection.Add($"{prefix}-calendar-alt", '\uF073');
			collection.Add($"{prefix}-calendar-check", '\uF274');
			collection.Add($"{prefix}-calendar-minus", '\uF272');
			collection.Add($"{prefix}-calendar-plus", '\uF271');
			collection.Add($"{prefix}-calendar-times", '\uF273');
			collection.Add($"{prefix}-camera", '\uF030');
			collection.Add($"{prefix}-camera-retro", '\uF083');
			collection.Add($"{prefix}-car", '\uF1B9');
			collection.Add($"{prefix}-caret-down", '\uF0D7');
			collection.Add($"{prefix}-caret-left", '\uF0D9');
			collection.Add($"{prefix}-caret-right", '\uF0DA');
			collection.Add($"{prefix}-caret-square-down", '\uF150');
			collection.Add($"{prefix}-caret-square-left", '\uF191');
			collection.Add($"{prefix}-caret-square-right", '\uF152');
			collection.Add($"{prefix}-caret-square-up", '\uF151');
			collection.Add($"{prefix}-caret-up", '\uF0D8');
            collection.Add($"{prefix}-cart-arrow-down", '\uF218');
            collection.Add($"{prefix}-cart-plus", '\uF217');
            collection.Add($"{prefix}-certificate", '\uF0A3');
            collection.Add($"{prefix}-chart-area", '\uF1FE');
            collection.Add($"{prefix}-chart-bar", '\uF080');
            collection.Add($"{prefix}-chart-line", '\uF201');
            collection.Add($"{prefix}-chart-pie", '\uF200');
			collection.Add($"{prefix}-check", '\uF00C');
			collection.Add($"{prefix}-check-circle", '\uF058');
			collection.Add($"{prefix}-check-square", '\uF14A');
            collection.Add($"{prefix}-chess", '\uF439');
            collection.Add($"{prefix}-chess-bishop", '\uF43A');
            collection.Add($"{prefix}-chess-board", '\uF43C');
            collection.Add($"{prefix}-chess-king", '\uF43F');
            collection.Add($"{prefix}-chess-knight", '\uF441');
            collection.Add($"{prefix}-chess-pawn", '\uF443');
            collection.Add($"{prefix}-chess-queen", '\uF445');
            collection.Add($"{prefix}-chess-rook", '\uF447');
            collection.Add($"{prefix}-chevron-circle-down", '\uF13A');
            collection.Add($"{prefix}-chevron-circle-left", '\uF137');
            collection.Add($"{prefix}-chevron-circle-right", '\uF138');
            collection.Add($"{prefix}-chevron-circle-up", '\uF139');
			collection.Add($"{prefix}-chevron-down", '\uF078');
			collection.Add($"{prefix}-chevron-left", '\uF053');
			collection.Add($"{prefix}-chevron-right", '\uF054');
			collection.Add($"{prefix}-chevron-up", '\uF077');
            collection.Add($"{prefix}-child", '\uF1AE');
            collection.Add($"{prefix}-circle", '\uF111');
            collection.Add($"{prefix}-circle-notch", '\uF1CE');
            collection.Add($"{prefix}-clipboard", '\uF328');
            collection.Add($"{prefix}-clock", '\uF017');
			collection.Add($"{prefix}-clone", '\uF24D');
			collection.Add($"{prefix}-closed-captioning", '\uF20A');
			collection.Add($"{prefix}-cloud", '\uF0C2');
            collection.Add($"{prefix}-cloud-download-alt", '\uF381');
            collection.Add($"{prefix}-cloud-upload-alt", '\uF382');
			collection.Add($"{prefix}-code", '\uF121');
            collection.Add($"{prefix}-code-branch", '\uF126');
            collection.Add($"{prefix}-coffee", '\uF0F4');
            collection.Add($"{prefix}-cog", '\uF013');
            collection.Add($"{prefix}-cogs", '\uF085');
            collection.Add($"{prefix}-columns", '\uF0DB');
            collection.Add($"{prefix}-comment", '\uF075');
            collection.Add($"{prefix}-comment-alt", '\uF27A');
            collection.Add($"{prefix}-comments", '\uF086');
			collection.Add($"{prefix}-compass", '\uF14E');
			collection.Add($"{prefix}-compress", '\uF066');
			collection.Add($"{prefix}-copy", '\uF0C5');
			collection.Add($"{prefix}-copyright", '\uF1F9');
			collection.Add($"{prefix}-credit-card", '\uF09D');
            collection.Add($"{prefix}-credit-card-blank", '\uF389');
            collection.Add($"{prefix}-crop", '\uF125');
            collection.Add($"{prefix}-crosshairs", '\uF05B');
            collection.Add($"{prefix}-cube", '\uF1B2');
            collection.Add($"{prefix}-cubes", '\uF1B3');
			collection.Add($"{prefix}-cut", '\uF0C4');
			collection.Add($"{prefix}-database", '\uF1C0');
            collection.Add($"{prefix}-deaf", '\uF2A4');
            collection.Add($"{prefix}-desktop", '\uF108');
			collection.Add($"{prefix}-dollar-sign", '\uF155');
			collection.Add($"{prefix}-dot-circle", '\uF192');
			collection.Add($"{prefix}-download", '\uF019');
            collection.Add($"{prefix}-edit", '\uF044');
            collection.Add($"{prefix}-eject", '\uF052');
            collection.Add($"{prefix}-ellipsis-h", '\uF141');
            collection.Add($"{prefix}-ellipsis-v", '\uF142');
            collection.Add($"{prefix}-envelope", '\uF0E0');
            collection.Add($"{prefix}-envelope-open", '\uF2B6');
            collection.Add($"{prefix}-envelope-square", '\uF199');
            collection.Add($"{prefix}-eraser", '\uF12D');
            collection.Add($"{prefix}-euro-sign", '\uF153');
            collection.Add($"{prefix}-exchange-alt", '\uF362');
            collection.Add($"{prefix}-exclamation", '\uF12A');
            collection.Add($"{prefix}-exclamation-circle", '\uF06A');
            collection.Add($"{prefix}-exclamation-triangle", '\uF071');
            collection.Add($"{prefix}-expand", '\uF065');
            collection.Add($"{prefix}-expand-arrows-alt", '\uF31E');
            collection.Add($"{prefix}-external-link-alt", '\uF35D');
            collection.Add($"{prefix}-external-link-square-alt", '\uF360');
			collection.Add($"{prefix}-eye", '\uF06E');
			collection.Add($"{prefix}-eye-dropper", '\uF1FB');
			collection.Add($"{prefix}-eye-slash", '\uF070');
			collection.Add($"{prefix}-fast-backward", '\uF049');
			collection.Add($"{prefix}-fast-forward", '\uF050');
			collection.Add($"{prefix}-fax", '\uF1AC');
			collection.Add($"{prefix}-female", '\uF182');
			collection.Add($"{prefix}-fighter-jet", '\uF0FB');
			collection.Add($"{prefix}-file", '\uF15B');
            collection.Add($"{prefix}-file-alt", '\uF15C');
            collection.Add($"{prefix}-file-archive", '\uF1C6');
            collection.Add($"{prefix}-file-audio", '\uF1C7');
            collection.Add($"{prefix}-file-code", '\uF1C9');
            collection.Add($"{prefix}-file-excel", '\uF1C3');
            collection.Add($"{prefix}-file-image", '\uF1C5');
            collection.Add($"{prefix}-file-pdf", '\uF1C1');
            collection.Add($"{prefix}-file-powerpoint", '\uF1C4');
            collection.Add($"{prefix}-file-video", '\uF1C8');
            collection.Add($"{prefix}-file-word", '\uF1C2');
			collection.Add($"{prefix}-film", '\uF008');
			collection.Add($"{prefix}-filter", '\uF0B0');
			collection.Add($"{prefix}-fire", '\uF06D');
            collection.Add($"{prefix}-fire-extinguisher", '\uF134');
            collection.Add($"{prefix}-flag", '\uF024');
            collection.Add($"{prefix}-flag-checkered", '\uF11E');
            collection.Add($"{prefix}-flask", '\uF0C3');
            collection.Add($"{prefix}-folder", '\uF07B');
            collection.Add($"{prefix}-folder-open", '\uF07C');
            collection.Add($"{prefix}-font", '\uF031');
            collection.Add($"{prefix}-football-ball", '\uF44E');
            collection.Add($"{prefix}-forward", '\uF04E');
            collection.Add($"{prefix}-frown", '\uF119');
            collection.Add($"{prefix}-futbol", '\uF1E3');
            collection.Add($"{prefix}-gamepad", '\uF11B');
			collection.Add($"{prefix}-gavel", '\uF0E3');
			collection.Add($"{prefix}-gem", '\uF3A5');
			collection.Add($"{prefix}-genderless", '\uF22D');
			collection.Add($"{prefix}-gift", '\uF06B');
			collection.Add($"{prefix}-glass-martini", '\uF000');
			collection.Add($"{prefix}-globe", '\uF0AC');
			collection.Add($"{prefix}-globe-americas", '\uF57D');
            collection.Add($"{prefix}-golf-ball", '\uF450');
            collection.Add($"{prefix}-graduation-cap", '\uF19D');
            collection.Add($"{prefix}-h-square", '\uF0FD');
            // Entries need not be in alphabetical order, as here where "hand-holding-water" comes
            // before "hand-holding-heart". A Dictionary finds keys by hash, so the position of an
            // Add changes nothing for lookups. Position only decides which of two equal keys
            // throws: the second one added.
            collection.Add($"{prefix}-hand-holding-water", '\uF4C1'); 
            collection.Add($"{prefix}-hand-holding-heart", '\uF4BE');
            collection.Add($"{prefix}-hand-lizard", '\uF258');
            collection.Add($"{prefix}-hand-paper", '\uF256');
            collection.Add($"{prefix}-hand-peace", '\uF25B');
            collection.Add($"{prefix}-hand-point-down", '\uF0A7');
            collection.Add($"{prefix}-hand-point-left", '\uF0A5');
			collection.Add($"{prefix}-hand-point-right", '\uF0A4');
			collection.Add($"{prefix}-hand-point-up", '\uF0A6');
			collection.Add($"{prefix}-hand-pointer", '\uF25A');
			collection.Add($"{prefix}-hand-rock", '\uF255');
			collection.Add($"{prefix}-hand-scissors", '\uF257');
			collection.Add($"{prefix}-hand-spock", '\uF259');
			collection.Add($"{prefix}-handshake", '\uF2B5');
			collection.Add($"{prefix}-hashtag", '\uF292');
			collection.Add($"{prefix}-hdd", '\uF0A0');
			collection.Add($"{prefix}-heading", '\uF1DC');
			collection.Add($"{prefix}-headphones", '\uF025');
			collection.Add($"{prefix}-heart", '\uF004');
			collection.Add($"{prefix}-heartbeat", '\uF21E');
			collection.Add($"{prefix}-history", '\uF1DA');
			collection.Add($"{prefix}-hockey-puck", '\uF453');
			collection.Add($"{prefix}-home", '\uF015');
            collection.Add($"{prefix}-home-heart", '\uF4C9');
            collection.Add($"{prefix}-hospital", '\uF0F8');
            collection.Add($"{prefix}-hourglass", '\uF254');
            collection.Add($"{prefix}-hourglass-end", '\uF253');
            collection.Add($"{prefix}-hourglass-half", '\uF252');
            collection.Add($"{prefix}-hourglass-start", '\uF251');
			collection.Add($"{prefix}-i-cursor", '\uF246');
			collection.Add($"{prefix}-id-badge", '\uF2C1');
			collection.Add($"{prefix}-id-card", '\uF2C2');
            collection.Add($"{prefix}-id-card-alt", '\uF47F');
            collection.Add($"{prefix}-image", '\uF03E');
			collection.Add($"{prefix}-images", '\uF302');
			collection.Add($"{prefix}-inbox", '\uF01C');
			collection.Add($"{prefix}-indent", '\uF03C');
			collection.Add($"{prefix}-industry", '\uF275');
			collection.Add($"{prefix}-info", '\uF129');
			collection.Add($"{prefix}-info-circle", '\uF05A');
			collection.Add($"{prefix}-italic", '\uF033');
			collection.Add($"{prefix}-key", '\uF084');
			collection.Add($"{prefix}-keyboard", '\uF11C');
			collection.Add($"{prefix}-language", '\uF1AB');
			collection.Add($"{prefix}-laptop", '\uF109');
			collection.Add($"{prefix}-leaf", '\uF06C');
			collection.Add($"{prefix}-lemon", '\uF094');
            collection.Add($"{prefix}-level-down-alt", '\uF3BE');
            collection.Add($"{prefix}-level-up-alt", '\uF3BF');
            collection.Add($"{prefix}-life-ring", '\uF1CD');
            collection.Add($"{prefix}-lightbulb", '\uF0EB');
            collection.Add($"{prefix}-link", '\uF0C1');
            collection.Add($"{prefix}-lira-sign", '\uF195');
            collection.Add($"{prefix}-list", '\uF03A');
            collection.Add($"{prefix}-list-alt", '\uF022');
            collection.Add($"{prefix}-list-ol", '\uF0CB');
            collection.Add($"{prefix}-list-ul", '\uF0CA');
			collection.Add($"{prefix}-location", '\uF601');
			collection.Add($"{prefix}-location-arrow", '\uF124');
			collection.Add($"{prefix}-lock", '\uF023');
            collection.Add($"{prefix}-lock-alt", '\uF30D');
            collection.Add($"{prefix}-lock-open", '\uF3C1');
            collection.Add($"{prefix}-long-arrow-alt-down", '\uF309');
            collection.Add($"{prefix}-long-arrow-down", '\uF175');
            collection.Add($"{prefix}-long-arrow-alt-left", '\uF30A');
            collection.Add($"{prefix}-long-arrow-alt-right", '\uF30B');
            collection.Add($"{prefix}-arrow-alt-right", '\uF356');
            collection.Add($"{prefix}-long-arrow-alt-up", '\uF30C');
            collection.Add($"{prefix}-arrows-alt-h", '\uF337');
            collection.Add($"{prefix}-low-vision", '\uF2A8');
			collection.Add($"{prefix}-magic", '\uF0D0');
			collection.Add($"{prefix}-magnet", '\uF076');
			collection.Add($"{prefix}-male", '\uF183');
			collection.Add($"{prefix}-map", '\uF279');
			collection.Add($"{prefix}-map-marker", '\uF041');
            collection.Add($"{prefix}-map-marker-alt", '\uF3C5');
            collection.Add($"{prefix}-map-marked-alt", '\uF5A0');
            collection.Add($"{prefix}-map-pin", '\uF276');
            collection.Add($"{prefix}-map-signs", '\uF277');
            collection.Add($"{prefix}-mars", '\uF222');
            collection.Add($"{prefix}-mars-double", '\uF227');
            collection.Add($"{prefix}-mars-stroke", '\uF229');
            collection.Add($"{prefix}-mars-stroke-h", '\uF22B');
            collection.Add($"{prefix}-mars-stroke-v", '\uF22A');
			collection.Add($"{prefix}-medkit", '\uF0FA');
			collection.Add($"{prefix}-meh", '\uF11A');
			collection.Add($"{prefix}-mercury", '\uF223');
			collection.Add($"{prefix}-microchip", '\uF2DB');
			collection.Add($"{prefix}-microphone", '\uF130');
			collection.Add($"{prefix}-microphone-slash", '\uF131');
			collection.Add($"{prefix}-minus", '\uF068');
			collection.Add($"{prefix}-minus-circle", '\uF056');
			collection.Add($"{prefix}-minus-square", '\uF146');
			collection.Add($"{prefix}-mobile", '\uF10B');
            collection.Add($"{prefix}-mobile-alt", '\uF3CD');
            collection.Add($"{prefix}-money-bill-alt", '\uF3D1');
			collection.Add($"{prefix}-moon", '\uF186');
			collection.Add($"{prefix}-motorcycle", '\uF21C');
			collection.Add($"{prefix}-mouse-pointer", '\uF245');
			collection.Add($"{prefix}-music", '\uF001');
			collection.Add($"{prefix}-neuter", '\uF22C');
			collection.Add($"{prefix}-newspaper", '\uF1EA');
            collection.Add($"{prefix}-object-group", '\uF247');
            collection.Add($"{prefix}-object-ungroup", '\uF248');
            collection.Add($"{prefix}-outdent", '\uF03B');
			collection.Add($"{prefix}-paint-brush", '\uF1FC');
			collection.Add($"{prefix}-paper-plane", '\uF1D8');
			collection.Add($"{prefix}-paperclip", '\uF0C6');
			collection.Add($"{prefix}-paragraph", '\uF1DD');
			collection.Add($"{prefix}-parking", '\uF540');
			collection.Add($"{prefix}-paste", '\uF0EA');
			collection.Add($"{prefix}-pause", '\uF04C');
			collection.Add($"{prefix}-pause-circle", '\uF28B');
			collection.Add($"{prefix}-paw", '\uF1B0');
			collection.Add($"{prefix}-pen-square", '\uF14B');
			collection.Add($"{prefix}-pencil-alt", '\uF303');
			collection.Add($"{prefix}-percent", '\uF295');
			collection.Add($"{prefix}-phone", '\uF095');
			collection.Add($"{prefix}-phone-square", '\uF098');
			collection.Add($"{prefix}-phone-volume", '\uF2A0');
			collection.Add($"{prefix}-plane", '\uF072');
			collection.Add($"{prefix}-play", '\uF04B');
			collection.Add($"{prefix}-play-circle", '\uF144');
			collection.Add($"{prefix}-plug", '\uF1E6');
			collection.Add($"{prefix}-plus", '\uF067');
			collection.Add($"{prefix}-plus-circle", '\uF055');
			collection.Add($"{prefix}-plus-square", '\uF0FE');
			collection.Add($"{prefix}-podcast", '\uF2CE');
			collection.Add($"{prefix}-pound-sign", '\uF154');
			collection.Add($"{prefix}-power-off", '\uF011');
			collection.Add($"{prefix}-print", '\uF02F');
			collection.Add($"{prefix}-puzzle-piece", '\uF12E');
			collection.Add($"{prefix}-qrcode", '\uF029');
			collection.Add($"{prefix}-question", '\uF128');
			collection.Add($"{prefix}-question-circle", '\uF059');
			collection.Add($"{prefix}-quidditch", '\uF458');
			collection.Add($"{prefix}-quote-left", '\uF10D');
			collection.Add($"{prefix}-quote-right", '\uF10E');
			collection.Add($"{prefix}-random", '\uF074');
            collection.Add($"{prefix}-recycle", '\uF1B8');
            collection.Add($"{prefix}-redo", '\uF01E');
            collection.Add($"{prefix}-redo-alt", '\uF2F9');
            collection.Add($"{prefix}-registered", '\uF25D');
            collection.Add($"{prefix}-reply", '\uF3E5');
            collection.Add($"{prefix}-reply-all", '\uF122');
            collection.Add($"{prefix}-retweet", '\uF079');
            collection.Add($"{prefix}-road", '\uF018');
            collection.Add($"{prefix}-rocket", '\uF135');
			collection.Add($"{prefix}-rss", '\uF09E');
			collection.Add($"{prefix}-rss-square", '\uF143');
			collection.Add($"{prefix}-ruble-sign", '\uF158');
			collection.Add($"{prefix}-rupee-sign", '\uF156');
			collection.Add($"{prefix}-save", '\uF0C7');
            collection.Add($"{prefix}-search", '\uF002');
            collection.Add($"{prefix}-search-minus", '\uF010');
			collection.Add($"{prefix}-search-plus", '\uF00E');
			collection.Add($"{prefix}-server", '\uF233');
			collection.Add($"{prefix}-share", '\uF064');
			collection.Add($"{prefix}-share-alt", '\uF1E0');
			collection.Add($"{prefix}-share-alt-square", '\uF1E1');
			collection.Add($"{prefix}-share-square", '\uF14D');
			collection.Add($"{prefix}-shekel-sign", '\uF20B');
			collection.Add($"{prefix}-shield-alt", '\uF3ED');
			collection.Add($"{prefix}-shield-check", '\uF2F7');
			collection.Add($"{prefix}-ship", '\uF21A');
			collection.Add($"{prefix}-shopping-bag", '\uF290');
            collection.Add($"{prefix}-shopping-basket", '\uF291');
            collection.Add($"{prefix}-shopping-cart", '\uF07A');
            collection.Add($"{prefix}-shower", '\uF2CC');
            collection.Add($"{prefix}-sign-in-alt", '\uF2F6');
            collection.Add($"{prefix}-sign-language", '\uF2A7');
            collection.Add($"{prefix}-sign-out-alt", '\uF2F5');
            collection.Add($"{prefix}-signal", '\uF012');
            collection.Add($"{prefix}-sitemap", '\uF0E8');
            collection.Add($"{prefix}-sliders-h", '\uF1DE');
			collection.Add($"{prefix}-smile", '\uF118');
			collection.Add($"{prefix}-snowflake", '\uF2DC');
			collection.Add($"{prefix}-sort", '\uF0DC');
			collection.Add($"{prefix}-sort-alpha-down", '\uF15D');
			collection.Add($"{prefix}-sort-alpha-up", '\uF15E');
			collection.Add($"{prefix}-sort-amount-down", '\uF160');
			collection.Add($"{prefix}-sort-amount-up", '\uF161');
			collection.Add($"{prefix}-sort-down", '\uF0DD');
			collection.Add($"{prefix}-sort-numeric-down", '\uF162');
			collection.Add($"{prefix}-sort-numeric-up", '\uF163');
			collection.Add($"{prefix}-sort-up", '\uF0DE');
			collection.Add($"{prefix}-space-shuttle", '\uF197');
			collection.Add($"{prefix}-spinner", '\uF110');
			collection.Add($"{prefix}-square", '\uF0C8');
			collection.Add($"{prefix}-square-full", '\uF45C');
			collection.Add($"{prefix}-star", '\uF005');
			collection.Add($"{prefix}-star-half", '\uF089');
			collection.Add($"{prefix}-step-backward", '\uF048');
			collection.Add($"{prefix}-step-forward", '\uF051');
            collection.Add($"{prefix}-stethoscope", '\uF0F1');
            collection.Add($"{prefix}-sticky-note", '\uF249');
            collection.Add($"{prefix}-stop", '\uF04D');
			collection.Add($"{prefix}-stop-circle", '\uF28D');
			collection.Add($"{prefix}-stopwatch", '\uF2F2');
			collection.Add($"{prefix}-street-view", '\uF21D');
			collection.Add($"{prefix}-strikethrough", '\uF0CC');
			collection.Add($"{prefix}-subscript", '\uF12C');
			collection.Add($"{prefix}-subway", '\uF239');
			collection.Add($"{prefix}-suitcase", '\uF0F2');
			collection.Add($"{prefix}-sun", '\uF185');
			collection.Add($"{prefix}-superscript", '\uF12B');
			collection.Add($"{prefix}-sync", '\uF021');
            collection.Add($"{prefix}-sync-alt", '\uF2F1');
            collection.Add($"{prefix}-table", '\uF0CE');
            collection.Add($"{prefix}-table-tennis", '\uF45D');
            collection.Add($"{prefix}-tablet", '\uF10A');
			// "tooth" sits out of alphabetical order between "tablet" and "tablet-alt". Moving it
			// would change nothing, but a second "tooth" line anywhere in this method would throw
			// when the class is first used.
			collection.Add($"{prefix}-tooth", '\uF5C9');
            collection.Add($"{prefix}-tablet-alt", '\uF3FA');
            collection.Add($"{prefix}-tachometer-alt", '\uF3FD');
            collection.Add($"{prefix}-tag", '\uF02B');
			collection.Add($"{prefix}-tags", '\uF02C');
			collection.Add($"{prefix}-tasks", '\uF0AE');
			collection.Add($"{prefix}-taxi", '\uF1BA');
			collection.Add($"{prefix}-terminal", '\uF120');
			collection.Add($"{prefix}-text-height", '\uF034');
			collection.Add($"{prefix}-text-width", '\uF035');
			collection.Add($"{prefix}-th", '\uF00A');
			collection.Add($"{prefix}-th-large", '\uF009');
			collection.Add($"{prefix}-th-list", '\uF00B');
            collection.Add($"{prefix}-thermometer-empty", '\uF2CB');
            collection.Add($"{prefix}-thermometer-full", '\uF2C7');
            collection.Add($"{prefix}-thermometer-half", '\uF2C9');
            collection.Add($"{prefix}-thermometer-quarter", '\uF2CA');
            collection.Add($"{prefix}-thermometer-three-quarters", '\uF2C8');
            collection.Add($"{prefix}-thumbs-down", '\uF165');
			collection.Add($"{prefix}-thumbs-up", '\uF164');
			collection.Add($"{prefix}-thumbtack", '\uF08D');
			collection.Add($"{prefix}-ticket-alt", '\uF3FF');
			collection.Add($"{prefix}-times", '\uF00D');
			collection.Add($"{prefix}-times-circle", '\uF057');
			collection.Add($"{prefix}-tint", '\uF043');
            collection.Add($"{prefix}-toggle-off", '\uF204');
            collection.Add($"{prefix}-toggle-on", '\uF205');
            collection.Add($"{prefix}-trademark", '\uF25C');
			collection.Add($"{prefix}-train", '\uF238');
			collection.Add($"{prefix}-transgender", '\uF224');
			collection.Add($"{prefix}-transgender-alt", '\uF225');
			collection.Add($"{prefix}-trash", '\uF1F8');
            collection.Add($"{prefix}-trash-alt", '\uF2ED');
            collection.Add($"{prefix}-tree", '\uF1BB');
			collection.Add($"{prefix}-trophy", '\uF091');
			collection.Add($"{prefix}-truck", '\uF0D1');
			collection.Add($"{prefix}-tty", '\uF1E4');
			collection.Add($"{prefix}-tv", '\uF26C');
			collection.Add($"{prefix}-umbrella", '\uF0E9');
			collection.Add($"{prefix}-underline", '\uF0CD');
			collection.Add($"{prefix}-undo", '\uF0E2');
            collection.Add($"{prefix}-undo-alt", '\uF2EA');
            collection.Add($"{prefix}-universal-access", '\uF29A');
            collection.Add($"{prefix}-university", '\uF19C');
			collection.Add($"{prefix}-unlink", '\uF127');
			collection.Add($"{prefix}-unlock", '\uF09C');
			collection.Add($"{prefix}-unlock-alt", '\uF13E');
			collection.Add($"{prefix}-upload", '\uF093');
			collection.Add($"{prefix}-user", '\uF007');
            collection.Add($"{prefix}-user-cog", '\uF4FE');
            collection.Add($"{prefix}-user-circle", '\uF2BD');
            collection.Add($"{prefix}-user-md", '\uF0F0');
            collection.Add($"{prefix}-user-plus", '\uF234');
            collection.Add($"{prefix}-user-secret", '\uF21B');
            collection.Add($"{prefix}-user-times", '\uF235');
            collection.Add($"{prefix}-user-tie", '\uF508');
            collection.Add($"{prefix}-users", '\uF0C0');
            collection.Add($"{prefix}-user-friends", '\uF500');
            collection.Add($"{prefix}-user-shield", '\uF505');
            collection.Add($"{prefix}-utensil-spoon", '\uF2E5');
            collection.Add($"{prefix}-utensils", '\uF2E7');
			collection.Add($"{prefix}-venus", '\uF221');
			collection.Add($"{prefix}-venus-double", '\uF226');
			collection.Add($"{prefix}-venus-mars", '\uF228');
			collection.Add($"{prefix}-video", '\uF03D');
			collection.Add($"{prefix}-volleyball-ball", '\uF45F');
			collection.Add($"{prefix}-volume-down", '\uF027');
			collection.Add($"{prefix}-volume-off", '\uF026');
			collection.Add($"{prefix}-volume-up", '\uF028');
			collection.Add($"{prefix}-wheelchair", '\uF193');
			collection.Add($"{prefix}-wifi", '\uF1EB');
            collection.Add($"{prefix}-window-close", '\uF410');
            collection.Add($"{prefix}-window-maximize", '\uF2D0');
            collection.Add($"{prefix}-window-minimize", '\uF2D1');
            collection.Add($"{prefix}-window-restore", '\uF2D2');
            collection.Add($"{prefix}-won-sign", '\uF159');
            collection.Add($"{prefix}-wrench", '\uF0AD');
            collection.Add($"{prefix}-yen-sign", '\uF157');

            collection.Add($"{prefix}-draw-circle", '\uF5ED');
            // Last entry added. Once the method returns, the collection passed in holds one entry
            // for each Add call in this method, and every key starts with the given prefix and a
            // hyphen.
            collection.Add($"{prefix}-arrow-alt-h", '\uF5ED');
        }
    }
}
