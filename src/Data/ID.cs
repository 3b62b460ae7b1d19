/*
 * Reads an identifier of type TID from an identifiable object, a nullable value or an untyped
 * object, returning default(TID) whenever there is nothing to read.
 */
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public static class ID
    {
        public static TID Get<TID>(IIdentifiable<TID> obj) => obj != null ? obj.ID : default;

        public static TID Get<TID>(TID? obj) where TID : struct => obj.HasValue ? obj.Value : default(TID);

        public static TID Get<TID>(object obj) where TID : struct
        {
            if (obj is IIdentifiable<TID> identifiable)
                return Get(identifiable);
            // A boxed plain TID also passes this check, so a boxed int yields its own value when
            // TID is int.
            if (obj is TID?)
                return Get((TID?) obj);
            return default;
        }
    }
}
