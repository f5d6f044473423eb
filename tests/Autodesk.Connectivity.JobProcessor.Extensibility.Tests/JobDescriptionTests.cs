/*
 * Round-trips the built-in job descriptions: a job is built for queuing, wrapped as the queue
 * would return it with an id, then rebuilt by its job-handler constructor, which must read its
 * values back from the job type and parameters. Further tests cover a missing optional parameter,
 * a job of another type and a missing or non-numeric file version id.
 */
using System.Collections.Generic;
using Autodesk.Connectivity.JobProcessor.Extensibility;
using Autodesk.Connectivity.JobProcessor.Extensibility.JobDescriptions;
using Xunit;

namespace Autodesk.Connectivity.JobProcessor.Extensibility.Tests
{
    public sealed class JobDescriptionTests
    {
        // A job as the queue hands it to a job handler: its stored type, description and parameters.
        private sealed class QueuedJob : IJob
        {
            /// <summary>
            /// Copies everything from the queued job except the id, which the queue assigns.
            /// </summary>
            public QueuedJob(IJob queued, long id)
            {
                Id = id;
                VaultName = queued.VaultName;
                JobType = queued.JobType;
                Description = queued.Description;
                Params = queued.Params;
                Priority = queued.Priority;
            }

            /// <summary>
            /// A raw job with only a type and parameters; id, vault, description and priority keep
            /// their defaults.
            /// </summary>
            public QueuedJob(string jobType, Dictionary<string, string> parameters)
            {
                JobType = jobType;
                Params = parameters;
            }

            public long Id { get; }
            public string VaultName { get; }
            public string JobType { get; }
            public string Description { get; }
            public Dictionary<string, string> Params { get; }
            public int Priority { get; }
        }

        [Fact]
        public void DwfCreateJobIsReadBackFromTheQueue()
        {
            var queued = new DwfCreateJob("Vault", 42, "bracket.dwg");
            // The job type ends with the file's extension, here "dwg" from "bracket.dwg".
            Assert.Equal("Autodesk.Vault.DWF.Create.dwg", queued.JobType);
            Assert.Equal("Create DWF: bracket.dwg", queued.Description);

            var handled = new DwfCreateJob(new QueuedJob(queued, 7));

            Assert.Equal(42, handled.FileVersionId);
            // The file version comes back from the parameters, while the id comes from the
            // wrapper, not from the job that was queued.
            Assert.Equal(7, handled.Id);
            Assert.Equal("Vault", handled.VaultName);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SyncPropertiesJobKeepsTheFollowUpDwfChoice(bool queueDwf)
        {
            var queued = new SyncPropertiesJob("Vault", 5, "part.ipt", queueDwf);
            Assert.Equal("Autodesk.Vault.SyncProperties.ipt", queued.JobType);

            var handled = new SyncPropertiesJob(new QueuedJob(queued, 1));

            // Both choices must survive the trip through the parameters.
            Assert.Equal(queueDwf, handled.QueueCreateDwfJobOnCompletion);
            Assert.Equal(5, handled.FileVersionId);
        }

        [Fact]
        public void SyncPropertiesJobQueuedWithoutTheDwfChoiceReadsFalse()
        {
            // Only FileVersionId is present; a missing DWF choice must read as false rather than
            // fail.
            var handled = new SyncPropertiesJob(new QueuedJob("Autodesk.Vault.SyncProperties.ipt", new Dictionary<string, string> { { "FileVersionId", "5" } }));

            Assert.False(handled.QueueCreateDwfJobOnCompletion);
        }

        [Fact]
        public void UpdateRevisionBlockJobIsReadBackFromTheQueue()
        {
            var queued = new UpdateRevisionBlockJob("Vault", 9, true, "sheet.idw");

            var handled = new UpdateRevisionBlockJob(new QueuedJob(queued, 3));

            // The view option and file version come back from the parameters, and the description
            // travels with the job.
            Assert.True(handled.UpdateViewOption);
            Assert.Equal(9, handled.FileversionId);
            Assert.Equal("Update revision block: sheet.idw", handled.Description);
        }

        [Fact]
        public void JobOfAnotherTypeIsRefused()
        {
            var job = new QueuedJob("Autodesk.Vault.Other.Kind.dwg", new Dictionary<string, string> { { "FileVersionId", "1" } });

            // A DWF job handler refuses a job of another type, even one with a valid file version
            // id.
            var ex = Assert.Throws<JobFrameworkException>(() => new DwfCreateJob(job));
            Assert.Equal("The job type is not valid.", ex.Message);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("not a number")]
        public void DwfCreateJobWithoutAValidFileVersionIsAParameterError(string fileVersionId)
        {
            var parameters = new Dictionary<string, string>();
            // Null leaves the parameter out entirely, so both the missing and the unparsable case
            // are tried.
            if (fileVersionId != null)
                parameters.Add("FileVersionId", fileVersionId);

            var ex = Assert.Throws<JobFrameworkException>(() => new DwfCreateJob(new QueuedJob("Autodesk.Vault.DWF.Create.dwg", parameters)));
            Assert.Equal("The job parameters are not valid.", ex.Message);
        }
    }
}
