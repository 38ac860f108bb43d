/*
 * Defines registration states and an interface that reports availability and creates virtual
 * camera handles.
 */
using System.Security.Cryptography;
using System.Security.Principal;

namespace Zenrizo.Windows.Output;

internal enum RegistrationState { Registered, NotRegistered, RegisteredElsewhere }

internal interface IVirtualCameraApi
{
    bool IsAvailable { get; }
    IVirtualCameraHandle Create();
}
