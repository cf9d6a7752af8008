/*
 * Implemented by anything stepped by calls to Update with the time passed since the last call.
 */
namespace SybeVo.Utils
{
    public interface IUpdatable
    {
        void Update(float deltaTime);
    }
}
