/*
 * Pairs Encrypt and Decrypt operations that take no parameters and return nothing.
 */
using UnityEngine;

public interface IEncryptable
{
	void Encrypt();
	void Decrypt();
}
