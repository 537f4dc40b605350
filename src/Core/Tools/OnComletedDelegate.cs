/*
 * Parameterless void delegate named OnCompleted, for callbacks that pass no data.
 */
namespace Assets.Scripts.Core.Tools
{
   public delegate  void OnCompleted();
}
