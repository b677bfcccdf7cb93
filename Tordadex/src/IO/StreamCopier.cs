/*
 * Copies each queued source stream into its paired destination and reports progress after every
 * buffered write. Jobs are held in a CopyStreamJobDictionary keyed by source. Copy locks the
 * dictionary, then every stream, rewinds each source and pumps chunks of BufferSize bytes. Any
 * failure is wrapped in TordadexIOException once the stream locks are released. Closing the
 * streams is left to the caller through the separate dispose methods.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tordadex.IO
{
    [Guid( "7880ADA5-4D6F-4F03-9A11-543E2B8699FB" )]
    public class StreamCopier
    {
        /// <summary>
        /// Sum values cover all jobs together and Job values cover the current one; JobCount is the
        /// zero-based index of the job being copied, not a total.
        /// </summary>
        public class ProgressEventArgs : EventArgs
        {
            private ulong sumLength;
            private ulong sumCopiedLength;

            private ulong jobLength;
            private ulong jobCopiedLength;
            private int jobCount;

            public ulong SumLength => this.sumLength;
            public ulong SumCopiedLength => this.sumCopiedLength;

            public ulong JobLength => this.jobLength;
            public ulong JobCopiedLength => this.jobCopiedLength;
            public int JobCount => this.jobCount;

            public ProgressEventArgs(
                ulong sumLength, ulong sumCopiedLength,
                ulong jobLength, ulong jobCopiedLength, int jobCount )
            {
                this.sumLength = sumLength;
                this.sumCopiedLength = sumCopiedLength;

                this.jobLength = jobLength;
                this.jobCopiedLength = jobCopiedLength;

                this.jobCount = jobCount;
            }
        }

        private CopyStreamJobDictionary jobs;

        /// <summary>
        /// Used both to size the buffer and as the Read count, so it must fit in an int; a value of
        /// 0 makes every Read return 0, and nothing is copied.
        /// </summary>
        private long bufferSize;

        public CopyStreamJobDictionary Jobs
        {
            get { return this.jobs; }
        }

        public long BufferSize
        {
            get { return this.bufferSize; }
            set { this.bufferSize = value; }
        }

        /// <summary>
        /// Recomputed on every read from each source's Length, so every source must support Length.
        /// </summary>
        public ulong SumLength
        {
            get { return this._calcSumLength(); }
        }

        public event EventHandler<ProgressEventArgs> Progress;

        public StreamCopier()
        {
            this.jobs = new CopyStreamJobDictionary();

            this.bufferSize = 2048;

            // An empty handler means Progress.Invoke in the copy loop never meets a null delegate.
            this.Progress = ( c, e ) => { return; };
        }
        /// <summary>
        /// Each pair goes through the checked Add, so unreadable or unwritable streams are rejected
        /// here.
        /// </summary>
        public StreamCopier( IDictionary<Stream, Stream> jobs ) : this()
        {
            foreach ( var job in jobs )
                this.jobs.Add( job.Key, job.Value );
        }

        public StreamCopier( Stream source, Stream destination ) : this()
        {
            this.jobs.Add( source, destination );
        }

        private ulong _calcSumLength()
        {
            ulong sumLength = 0;

            // For example, sources of 1000 and 500 bytes give 1500.
            foreach ( var kv in this.jobs )
                sumLength += (ulong)kv.Key.Length;

            return sumLength;
        }

        /// <summary>
        /// Locks the source and then the destination of each job; a stream used in two jobs is
        /// entered twice, which Monitor allows, and is exited twice later.
        /// </summary>
        private List<Stream> _lockAllStreams()
        {
            var lockStreams = new List<Stream>();

            foreach ( var job in this.jobs )
            {
                lockStreams.Add( job.Key );
                lockStreams.Add( job.Value );
            }

            foreach ( var i in lockStreams )
                Monitor.Enter( i );

            return lockStreams;
        }

        private void _exitAllStreams( List<Stream> lockedStreams )
        {
            foreach ( var s in lockedStreams )
                Monitor.Exit( s );
        }

        private void _copy()
        {
            Monitor.Enter( this.jobs );
            try
            {
                List<Stream> lockStreams = this._lockAllStreams();
                Exception ex = null;
                try
                {
                    // The total is taken once before copying, so every progress event in this run
                    // reports the same SumLength.
                    ulong sumLength = this._calcSumLength();
                    ulong sumCopiedLength = 0;

                    var emr = this.jobs.GetEnumerator();
                    var buff = new byte[this.bufferSize];

                    // Walks the enumerator by count so that i can double as the job index sent in
                    // progress events.
                    for ( var i = 0; i < this.jobs.Count; i++ )
                    {
                        emr.MoveNext();

                        var job = emr.Current;

                        var src = job.Key;
                        var dest = job.Value;

                        // Requires a seekable source. The destination is not rewound, so data is
                        // written from its current position.
                        src.Position = 0; // 元ファイルを先頭から読み込む。

                        int readSize;
                        var jobLength = (ulong)src.Length;
                        var jobCopiedLength = (ulong)0;

                        // A 5000-byte source with a 2048 buffer reads 2048, 2048 and 904 bytes and
                        // then 0, raising three events with JobCopiedLength 2048, 4096 and 5000.
                        while ( ( readSize = src.Read( buff, 0, (int)this.bufferSize ) ) > 0 )
                        {
                            dest.Write( buff, 0, readSize );

                            sumCopiedLength += (ulong)readSize;
                            jobCopiedLength += (ulong)readSize;

                            // Handlers run synchronously on the copying thread while every lock is
                            // still held.
                            this.Progress.Invoke(
                                this, new ProgressEventArgs(
                                    sumLength, sumCopiedLength,
                                    jobLength, jobCopiedLength, i ) );
                        }
                    }
                }
                catch ( Exception e )
                {
                    // The exception is stored rather than rethrown here, so the finally block
                    // releases the stream locks before the wrapped exception is thrown.
                    ex = e;
                }
                finally
                {
                    this._exitAllStreams( lockStreams );
                }

                if ( ex != null )
                    throw new TordadexIOException( "ストリームのコピー中にエラーが発生しました。", ex );
            }
            finally
            {
                Monitor.Exit( this.jobs );
            }
        }

        /// <summary>
        /// Calls Close and then Dispose on each stream.
        /// </summary>
        private void _allDispose( ICollection<Stream> streams )
        {
            foreach ( var stream in streams )
            {
                stream.Close();
                stream.Dispose();
            }
        }

        private void _allSourceStreamsDispose()
        {
            var streams = new List<Stream>( this.jobs.Count );
            foreach ( var job in this.jobs )
                streams.Add( job.Key );

            _allDispose( streams );
        }

        private void _allDestStreamsDispose()
        {
            var streams = new List<Stream>( this.jobs.Count );
            foreach ( var job in this.jobs )
                streams.Add( job.Value );

            _allDispose( streams );
        }

        public void Copy()
        {
            _copy();
        }

        public void AllSourceStreamsDispose()
        {
            _allSourceStreamsDispose();
        }

        public void AllDestStreamsDispose()
        {
            _allDestStreamsDispose();
        }

        /// <summary>
        /// Disposes all sources first, then all destinations.
        /// </summary>
        public void AllStreamsDispose()
        {
            _allSourceStreamsDispose();
            _allDestStreamsDispose();
        }
    }
}
