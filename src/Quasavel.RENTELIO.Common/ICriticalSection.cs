/*
 * Contract for objects exposing a settable flag saying whether they are inside a critical section.
 */
namespace Quasavel.RENTELIO.Common
{
    public interface ICriticalSection
    {
        bool InCriticalSection { get; set; }
    }
}
