/*
 * Lets callers destroy an object that may be null: the static Destroy skips null and otherwise
 * calls the object's own Destroy.
 */
namespace SybeVo.Utils
{
    public interface IDestroyable
    {
        void Destroy();
    }

    public static class Destroyable
    {
        public static void Destroy(IDestroyable destroyable)
        {
            if (destroyable != null)
            {
                destroyable.Destroy();
            }
        }
    }
}
