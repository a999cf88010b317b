/*
 * Hands out new sequences, empty or prefilled, from four size categories. Each category keeps a
 * prototype, and each Get method calls NewSequence on that prototype. Each Set method swaps the
 * prototype for its category, so a swap affects only sequences created after it. The prototypes
 * are static and shared by every caller. By default, large and default use Sequence_ByteArray,
 * medium uses Sequence_MergedString and small uses Sequence_String.
 */
namespace Bio.Seq
{
    public static class SequenceFactory
    {

        /// <summary>
        /// The prototype itself is never returned; callers only get instances made by its
        /// NewSequence. Passing null makes every later Get call for this category throw a
        /// NullReferenceException.
        /// </summary>
        public static void SetLargeSequencePrototype(ISequence largeSequence)
        {
            largeSequencePrototype = largeSequence;
        }

        public static void SetDefaultSequencePrototoype(ISequence defaultSequence)
        {
            defaultSequencePrototype = defaultSequence;
        }

        public static void SetMediumSequences(ISequence mediumSequence)
        {
            mediumSizeSequencePrototype = mediumSequence;
        }

        public static void SetSmallSequence(ISequence smallSequence)
        {
            smallSizeSequencePrototype = smallSequence;
        }

        
        public static ISequence GetLargeSequence()
        {
            // This depends on the prototype's NewSequence returning a separate object; both
            // implementations shown construct a new instance on each call.
            return largeSequencePrototype.NewSequence();
        }

        public static ISequence GetLargeSequence(string initialSequence)
        {
            return largeSequencePrototype.NewSequence(initialSequence);
        }

        public static ISequence GetMediumSequence()
        {
            return mediumSizeSequencePrototype.NewSequence();
        }

        public static ISequence GetMediumSequence(string initialSequence)
        {
            return mediumSizeSequencePrototype.NewSequence(initialSequence);
        }


        public static ISequence GetDefaultSequence()
        {
            return defaultSequencePrototype.NewSequence();
        }

        public static ISequence GetDefaultSequence(string initialSequence)
        {
            return defaultSequencePrototype.NewSequence(initialSequence);
        }


        public static ISequence GetSmallSequence()
        {
            return smallSizeSequencePrototype.NewSequence();
        }

        public static ISequence GetSmallSequence(string initialSequence)
        {
            return smallSizeSequencePrototype.NewSequence(initialSequence);
        }


        /// <summary>
        /// The static initializers run before the class is first used, so the Get methods work even
        /// if no Set method is ever called.
        /// </summary>
        private static ISequence largeSequencePrototype = new Sequence_ByteArray();
        private static ISequence defaultSequencePrototype = new Sequence_ByteArray();
        private static ISequence mediumSizeSequencePrototype = new Sequence_MergedString();
        private static ISequence smallSizeSequencePrototype = new Sequence_String();


    }
}
