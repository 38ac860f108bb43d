namespace Zenrizo.Core.Diagnostics;

/// <summary>What the user can do about an error.</summary>
internal enum RecoveryAction
{
    Retry,
    ChooseAnotherCamera,
    CloseOtherApplications,
    GrantCameraPermission,
    ChooseAnotherFile,
    ChooseAnotherBackground,
    LowerQuality,
    UseCpuProcessing,
    ChooseAnotherShortcut,
    ReinstallApplication,
    RepairRegistration,
    ChooseAnotherBackend,
    ReviewSettings
}
