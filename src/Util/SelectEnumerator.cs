/*
 * Wraps a source enumerator and maps its items through the selector lazily. Current runs the
 * selector at most once per position and caches the result until MoveNext or Reset clears it.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace EnterpriseDT.Util
{
	internal class SelectEnumerator<TSource, TResult> : IEnumerator<TResult>, IEnumerator, IDisposable
	{
		private Func<TSource, TResult> selector;

		private IEnumerator<TSource> sourceEnumerator;

		private bool hasCurrent;

		private TResult current;

		object IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		public TResult Current
		{
			get
			{
				if (!hasCurrent)
				{
					// The value is computed on the first read of Current rather than in MoveNext,
					// so a position that is skipped without reading Current never runs the
					// selector.
					current = selector(sourceEnumerator.Current);
					hasCurrent = true;
				}
				return current;
			}
		}

		internal SelectEnumerator(SelectEnumerable<TSource, TResult> source)
		{
			sourceEnumerator = source.Source.GetEnumerator();
			selector = source.Selector;
		}

		public bool MoveNext()
		{
			hasCurrent = false;
			current = default(TResult);
			return sourceEnumerator.MoveNext();
		}

		public void Reset()
		{
			hasCurrent = false;
			current = default(TResult);
			sourceEnumerator.Reset();
		}

		public void Dispose()
		{
		}
	}
}
