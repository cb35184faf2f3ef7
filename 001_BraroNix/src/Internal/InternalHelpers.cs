using System;
using BraroNix.Exceptions;
using Microsoft.Maui.ApplicationModel;

namespace BraroNix.Internal;

static class InternalHelpers
{
    #region ThrowIfNotInitialized
    /// <summary>
    /// Runs a null check with a given type, throws NotInitializedException when instance is null.
    /// Use this method to encapsulate common code use in a helper class.
    /// </summary>
    /// <param name="instanceType"></param>
    /// <param name="instance"></param>
    /// <exception cref="NotInitializedException">Throws</exception>
    internal static void ThrowIfNotInitialized(Type instanceType, object? instance)
    {
        // Only null counts as not initialized; any non-null instance passes.
        ThrowIfNotInitialized(instanceType, instance != null);
    }

    /// <summary>
    /// Throws a NotInitializedException with type name and NotInitialized text when parameter is false
    /// Use this method to encapsulate common code use in a helper class.
    /// </summary>
    /// <param name="instanceType"></param>
    /// <param name="isInitialized"></param>
    /// <exception cref="NotInitializedException">Throws</exception>
    internal static void ThrowIfNotInitialized(Type instanceType, bool isInitialized)
    {
        if (!isInitialized)
        {
            // The message starts with the full type name, e.g. for typeof(Logging):
            // "BraroNix.Logging.Logging Component is not initialized".
            throw new NotInitializedException($"{instanceType} Component is not initialized");
        }
    }

    /// <summary>
    /// Runs a null check with a given type, throws NotInitializedException when instance is null.
    /// Returns the value when check succeeds.
    /// Use this method to encapsulate common code use in a helper class.
    /// </summary>
    /// <param name="instanceType"></param>
    /// <param name="instance"></param>
    /// <param name="value"></param>
    /// <exception cref="NotInitializedException">Throws</exception>
    internal static T ReturnValueOrThrowIfNotInitialized<T>(Type instanceType, object? instance, T value)
    {
        // The caller evaluates value before the check runs, so computing it must not throw when
        // the instance is null.
        return ReturnValueOrThrowIfNotInitialized(instanceType, instance != null, value);
    }

    /// <summary>
    /// Throws a NotInitializedException with type name and not initialized text when parameter is false.
    /// Returns the value when check succeeds .
    /// Use this method to encapsulate common code use in a helper class.
    /// </summary>
    /// <param name="instanceType"></param>
    /// <param name="isInitialized"></param>
    /// <param name="value"></param>
    /// <exception cref="NotInitializedException">Throws</exception>
    internal static T ReturnValueOrThrowIfNotInitialized<T>(Type instanceType, bool isInitialized, T value)
    {
        if (!isInitialized)
        {
            throw new NotInitializedException($"{instanceType} Component is not initialized");
        }

        return value;
    }
    #endregion
}
