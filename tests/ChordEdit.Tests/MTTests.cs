/*
 * Tests a multithreaded job pipeline in which pending items are processed into done items, and
 * each done item adds its result to a list shared by the whole job. SquareJob owns the Results
 * list, SquarePending squares its value or throws on a negative one, and SquareDone appends the
 * square under a lock. Each test starts the job, optionally queues more items, waits for the job
 * to run out of work, stops it and then checks the results, item counters, exception count, or the
 * rules on starting and stopping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;
using ZenraTra.MT;

namespace ChordEdit.Tests
{
	public class MTTests
	{
		class SquareJob : MTJobStandard
		{
			public readonly List<int> Results = new List<int>();
			public SquareJob() : base(3) { }
		}

		class SquarePending : JobPendingItemBase
		{
			readonly int iValue;
			public SquarePending(SquareJob job, int i) : base(job) { iValue = i; }
			public override JobDoneItemBase Process()
			{
				// A negative value throws here, so the failure test can see how a failed item is
				// counted.
				if (iValue < 0) throw new InvalidOperationException("negative");
				return new SquareDone((SquareJob)Job, iValue * iValue);
			}
		}

		class SquareDone : JobDoneItemBase
		{
			readonly int iSquare;
			public SquareDone(SquareJob job, int i) : base(job) { iSquare = i; }
			public override void Process()
			{
				var job = (SquareJob)Job;
				// Done items may be processed on several threads at once, so every append locks
				// the list.
				lock (job.Results) job.Results.Add(iSquare);
			}
		}

		static void WaitExhausted(MTJob<JobPendingItemBase, JobDoneItemBase> job)
		{
			// Polls at most 500 times at 10 ms, about 5 seconds, and returns quietly on timeout so
			// the assertions report the failure.
			for (int i = 0; i < 500 && !job.Exhausted(); i++)
				Thread.Sleep(10);
		}

		[Fact]
		public void JobRunsEveryItemOnItsWorkersAndReturnsEveryResult()
		{
			var job = new SquareJob();
			Assert.True(job.Start(new SquarePending(job, 1)));
			for (int i = 2; i <= 20; i++)
				job.PutPending(new SquarePending(job, i));
			WaitExhausted(job);
			job.Stop();

			// Completion order depends on thread timing, so the squares are sorted before they are
			// compared.
			Assert.Equal(Enumerable.Range(1, 20).Select(i => i * i), job.Results.OrderBy(i => i));
			// The item passed to Start counts as posted, giving 1 + 19 = 20.
			Assert.Equal(20, job.ItemsPostedCount);
			Assert.Equal(20, job.ItemsDoneCount);
		}

		[Fact]
		public void FailingItemIsCountedAndTheOthersStillFinish()
		{
			var job = new SquareJob();
			job.Start(new SquarePending(job, -1));
			job.PutPending(new SquarePending(job, 3));
			WaitExhausted(job);
			// Counted once where it was thrown and once as it passed the done stage.
			Assert.Equal(2, job.TotalExceptions);
			job.Stop();

			// Only 3 yields a square; the item holding -1 threw before a done item existed.
			Assert.Equal(new[] { 9 }, job.Results);
			// Both items count as done, the failed one included, although only one result exists.
			Assert.Equal(2, job.ItemsDoneCount);
		}

		[Fact]
		public void JobCannotStartTwiceNorBeStoppedFromAnotherThread()
		{
			var job = new SquareJob();
			job.Start();
			Assert.Throws<ApplicationException>(() => job.Start());
			Exception ex = null;
			// An exception thrown on another thread does not reach this one, so it is caught there
			// and checked after Join.
			var thrd = new Thread(() => { try { job.Stop(); } catch (Exception e) { ex = e; } });
			thrd.Start();
			thrd.Join();
			Assert.IsType<ApplicationException>(ex);
			job.Stop();
			Assert.False(job.Running);
		}
	}
}
