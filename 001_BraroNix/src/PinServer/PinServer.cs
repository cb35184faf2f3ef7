/*
 * Exposes the PIN service as static entry points over one shared instance held in _pinServer.
 * InitializeAsync must run first, and each operation method checks initialization before
 * validating its arguments. RegisterPincodeAsync, VerifyPincodeAsync and SignTokenAsync reject a
 * PIN hash shorter than 16 bytes. Verification and signing return NoRegistration without calling
 * the instance when the registration flag is false. Network calls and stored registration state
 * live in the instance.
 */
using System;
using System.Threading.Tasks;
using BraroNix.Configuration;
using BraroNix.Internal;
using BraroNix.Logging;
using BraroNix.PinServer.Requests;
using BraroNix.PinServer.Responses;
using BraroNix.PinServer.Results;

namespace BraroNix.PinServer;

public static class PinServer
{
    private static PinServerInstance _pinServer;

    /// <summary>
    /// True as soon as InitializeAsync has been called, even while its task is still reading stored
    /// registration data.
    /// </summary>
    public static bool IsInitialized => _pinServer != null;

    public static bool IsRegistered => InternalHelpers.ReturnValueOrThrowIfNotInitialized(typeof(PinServer), _pinServer, _pinServer?.IsRegistered ?? false);

    public static Task InitializeAsync(TargetEnvironment targetEnvironment, string appId, string publicKey)
    {
        if (_pinServer != null) Logging.Logging.InternalLog(LogLevel.Warning, "PinServer has already been initialized, calling this method again will not do anything.");
        _pinServer = new PinServerInstance(targetEnvironment, appId, publicKey);

        // The returned task completes once stored registration data has been read; IsRegistered
        // reflects storage only after it is awaited.
        return _pinServer.InitializeAsync();
    }

    /// <exception cref="ArgumentNullException">Thrown when <paramref name="pincodeHash"/> or <paramref name="secret"/> is <see langword="null" />.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when <paramref name="pincodeHash"/> has length less than <b>16</b>.</exception>
    public static Task<PincodeRegistrationResult> RegisterPincodeAsync(byte[] pincodeHash, string secret = "")
    {
        InternalHelpers.ThrowIfNotInitialized(typeof(PinServer), _pinServer);

        // secret defaults to an empty string, so only an explicit null is rejected; an empty
        // secret is still encrypted and registered.
        if (secret == null) throw new ArgumentNullException(nameof(secret));
        if (pincodeHash == null) throw new ArgumentNullException(nameof(pincodeHash));
        // For example, a 15-byte hash throws here, before any network call.
        if (pincodeHash.Length < 16) throw new ArgumentOutOfRangeException(nameof(pincodeHash), "Minimum hash length is 16");

        return _pinServer.RegisterPincodeAsync(pincodeHash, secret);
    }

    /// <exception cref="ArgumentNullException">Thrown when <paramref name="pincodeHash"/> is <see langword="null" />.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when <paramref name="pincodeHash"/> has length less than <b>16</b>.</exception>
    public static Task<PincodeVerificationResult> VerifyPincodeAsync(byte[] pincodeHash)
    {
        InternalHelpers.ThrowIfNotInitialized(typeof(PinServer), _pinServer);

        if (pincodeHash == null) throw new ArgumentNullException(nameof(pincodeHash));
        if (pincodeHash.Length < 16) throw new ArgumentOutOfRangeException(nameof(pincodeHash), "Minimum hash length is 16");
        // Short-circuits on the cached registration flag, so an unregistered device gets
        // NoRegistration without touching storage or the network.
        if (IsRegistered is false) return Task.FromResult(new PincodeVerificationResult { PincodeResultStatus = PincodeResultStatus.NoRegistration });

        return _pinServer.VerifyPincodeAsync(pincodeHash);
    }

    /// <exception cref="ArgumentNullException">Thrown when <paramref name="pincodeHash"/> is <see langword="null" />.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when <paramref name="pincodeHash"/> has length less than <b>16</b>.</exception>
    public static Task<SignTokenResult> SignTokenAsync(byte[] pincodeHash, byte[] token)
    {
        InternalHelpers.ThrowIfNotInitialized(typeof(PinServer), _pinServer);

        if (pincodeHash == null) throw new ArgumentNullException(nameof(pincodeHash));
        if (pincodeHash.Length < 16) throw new ArgumentOutOfRangeException(nameof(pincodeHash), "Minimum hash length is 16");
        if (IsRegistered is false) return Task.FromResult(new SignTokenResult { PincodeResultStatus = PincodeResultStatus.NoRegistration });

        return _pinServer.SignTokenAsync(pincodeHash, token);
    }

    public static Task<DecryptSecretResult> DecryptSecretAsync(LoginDataReponse loginResponse, byte[] secret)
    {
        InternalHelpers.ThrowIfNotInitialized(typeof(PinServer), _pinServer);

        // No argument or registration check happens here. The instance returns NoRegistration
        // itself and reports decryption errors as UnknownException.
        return _pinServer.DecryptSecretAsync(loginResponse, secret);
    }

    public static Task<PincodeUnregisterResult> DeregisterAsync()
    {
        InternalHelpers.ThrowIfNotInitialized(typeof(PinServer), _pinServer);

        // The instance checks registration state and removes local data only after the server
        // accepts the deletion.
        return _pinServer.DeregisterAsync();
    }
}
