/*
 * Holds one process-wide Archetypes instance; getArchetypes returns null until setArchetypes is
 * called.
 */
namespace soldedex.archetypes {
    public static class ArchetypesSingleton {
        private static Archetypes _archetypes = null;

        public static void setArchetypes(Archetypes archetypes) {
            _archetypes = archetypes;
        }

        public static Archetypes getArchetypes() {
            return _archetypes;
        }
    }
}
