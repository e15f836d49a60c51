/*
 * Contract for input controllers that are driven through a single Update method.
 */
namespace beyond.Inputs
{
    public interface IInputController
    {
        void Update();
    }
}
