// Stand-in of the Stockfish port (namespace StockFish): the engine object, its options and its
// main thread, as ChessManager uses them.
using System.Collections.Generic;
using System.Globalization;

namespace StockFish
{
    public class Engine
    {
        // Made at type load, so they can be set before any Engine exists.
        public static readonly OptionsMap Options = new OptionsMap();

        public static class Threads
        {
            static readonly MainThread mainThread = new MainThread();

            public static MainThread main()
            {
                return mainThread;
            }
        }

        public class OptionsMap
        {
            readonly Dictionary<string, Option> options = new Dictionary<string, Option>
            {
                { "Skill Level", new Option("20") },    // 0..20
                { "MultiPV", new Option("1") },         // 1..10
                { "Weakness", new Option("false") }     // "true": a random one of the best MultiPV moves
            };

            internal OptionsMap()
            {
            }

            public Option this[string name]
            {
                get { return options[name]; }
            }
        }

        public class Option
        {
            volatile string value;

            internal Option(string value)
            {
                this.value = value;
            }

            public void setCurrentValue(string value)
            {
                this.value = value;
            }

            internal string Text
            {
                get { return value; }
            }

            internal int Number
            {
                get { return (int)decimal.Parse(value, CultureInfo.InvariantCulture); }
            }
        }

        public class MainThread
        {
            internal MainThread()
            {
            }

            // A search polls Search.Signals.stop, so it needs no waking.
            public void notify_one()
            {
            }
        }
    }
}
