/*
 * Runs a consistency check over job versions and returns each finding as a JobValidationResult.
 * The SQL joins tb_job_version through tb_ufid to tb_dictionary for the class name, then groups by
 * job, feature, old version and class name. It keeps groups whose old version is above -1 and that
 * occur more than once, so each result names a feature holding the same old version twice within
 * one job.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.Jobs3;

public static class JobDataValidationHelper
{
    private const string SqlMoreThanOneVersionOfFeature =
"select v.job_id, v.fid, v.job_old_version, d.F_CLASS_NAME from tb_job_version v , tb_ufid u, tb_dictionary d " +
" where v.fid = u.fid and u.f_class_id = d.F_CLASS_ID and v.job_old_version > -1" +
" group by v.job_id, v.job_old_version, v.fid, d.F_CLASS_NAME" +
" having count(v.job_id) > 1";

    public static List<JobValidationResult> GetResultMoreThanOneVersionOfFeature(Connection jobConnection)
    {
        var result = new List<JobValidationResult>();
        // The reader is disposed before the command that produced it.
        using (var cmd = new Command(SqlMoreThanOneVersionOfFeature, jobConnection))
        {
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Columns are read by position in select order: job_id, fid, job_old_version,
                    // F_CLASS_NAME. ColumnName is the third column's name in upper case, so it is
                    // the same for every row.
                    result.Add(new JobValidationResult(reader.GetInt64(0),
                        reader.GetInt64(1),
                        reader.GetInt64(2),
                        reader.GetString(3),
                        reader.GetName(2).ToUpperInvariant()));
                }
            }
        }

        return result;
    }
}

public struct JobValidationResult
{
    public JobValidationResult(long jobId, long fid, long jobOldVersion, string fClassName, string columnName)
        : this()
    {
        JobId = jobId;
        Fid = fid;
        JobOldVersion = jobOldVersion;
        FClassName = fClassName;
        ColumnName = columnName;
    }

    public long JobId
    {
        get;
        private set;
    }

    public long Fid
    {
        get;
        private set;
    }

    public long JobOldVersion
    {
        get;
        private set;
    }

    public string FClassName
    {
        get;
        private set;
    }

    public string ColumnName
    {
        get;
        private set;
    }
}
