/*
 * Wraps an ANTLR character stream so that lookahead sees each character upper-cased with the
 * invariant culture. Consuming, marking, rewinding, seeking, position and Substring all pass
 * straight through to the inner stream, so text taken with Substring keeps its original case.
 */
using System;
using Antlr.Runtime;

namespace Autodesk.Map.IM.Data.DAL.Queries.Serialization
{
    public class UpperCaseLookaheadCharStream : ICharStream, IDisposable
    {
        private readonly ICharStream inner;

		public UpperCaseLookaheadCharStream(ICharStream inner)
		{
		  if (inner == null)
			throw new ArgumentNullException("inner");

		  this.inner = inner;
		}

		public int CharPositionInLine
		{
			get { return inner.CharPositionInLine; }
		    set { inner.CharPositionInLine = value; }
		}

		/// <summary>
		/// LT returns the same upper-cased value as LA, so both lookahead calls agree.
		/// </summary>
		public int LT(int i)
		{
			return LA(i);
		}

		public int Line
		{
			get { return inner.Line; }
			set { inner.Line = value; }
		}

		public string Substring(int start, int stop)
        {
			return inner.Substring(start, stop);
		}

        public void Consume()
        {
			inner.Consume();
		}

        public int Count
        {
            get { return inner.Count; }
        }

        public int Index
        {
            get { return inner.Index; }
        }

        public int LA(int i)
        {
			int c = inner.LA(i);
			// Any negative code from the inner stream, such as end of input, is returned as -1
			// instead of being cast to char; otherwise 'a' (97) comes back as 'A' (65).
			if (c < 0)
				return -1;
			return Char.ToUpperInvariant((char) c);
		}

        public int Mark()
        {
            return inner.Mark();
        }

        public void Release(int marker)
        {
			inner.Release(marker);
		}

        public void Rewind()
        {
            inner.Rewind();
        }

        public void Rewind(int marker)
        {
            inner.Rewind(marker);
        }

        public void Seek(int index)
        {
            inner.Seek(index);
        }

        public string SourceName
        {
            get { return inner.SourceName; }
        }

        public void Dispose()
        {
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Disposing the wrapper also disposes the inner stream when it implements
				// IDisposable; otherwise nothing is released.
				IDisposable disposable = inner as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
		}
    }
}
