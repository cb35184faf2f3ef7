/*
 * Bundles an optional lifecycle response with an optional async continue callback.
 */
using BraroNix.Lifecycle;

namespace FENVOVEL.ViewModels;

public class LifecycleViewModelParameters
{
    public Mns2LifecycleResponse? LifecycleResponse { get; set; }
    public Func<Task>? OnContinue { get; set; }
}
