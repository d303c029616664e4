/*
 * Holds typed values under string keys; Has checks whether a key is present.
 */
namespace Demands.Core;

public interface IBusinessTransactionContext
{
	T GetOrDefault<T>(string key);
	bool Has(string key);
	void Set<T>(string key, T value);
}
