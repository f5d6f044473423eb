/*
 * Tests the query object model and its text form: a query built from QTable, QField and condition
 * operators serializes to quoted SQL text, parsed text serializes back unchanged, extreme literals
 * survive the round trip, an OR inside an AND keeps its brackets, and malformed text is rejected
 * with a QueryParsingException.
 */
using System;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Serialization;
using Xunit;

namespace Autodesk.Map.IM.Data.Tests
{
    public class QueryTests
    {
        /// <summary>
        /// Every field in these tests is qualified by the alias r, which the serialized text writes
        /// as "r".
        /// </summary>
        private static readonly QTable Roads = new QTable("ROADS", "r");

        [Fact]
        public void BuiltQueryIsSerializedAsQueryText()
        {
            // The overloaded > and & operators build condition objects, and & serializes as AND.
            var query = new Query().Select(new QField(Roads, "FID"), new QField(Roads, "NAME")).From(Roads)
                .Where(new QField(Roads, "LANES") > 2 & Condition.IsNull(new QField(Roads, "CLOSED")))
                .OrderBy(new QField(Roads, "NAME"));

            Assert.Equal("SELECT \"r\".\"FID\", \"r\".\"NAME\" FROM \"ROADS\" \"r\" WHERE \"r\".\"LANES\" > 2 AND \"r\".\"CLOSED\" IS NULL ORDER BY \"r\".\"NAME\"",
                query.Serialize());
        }

        [Theory]
        [InlineData("SELECT \"r\".\"FID\" FROM \"ROADS\" \"r\" WHERE \"r\".\"CLOSED\" IS NOT NULL OR \"r\".\"NAME\" LIKE 'O''Brien%'")]
        [InlineData("SELECT \"r\".\"FID\" FROM \"ROADS\" \"r\" WHERE \"r\".\"LANES\" BETWEEN 1 AND 3 AND \"r\".\"FID\" IN (1, 2, 3)")]
        [InlineData("SELECT COUNT(*) FROM \"ROADS\" \"r\" WHERE NOT \"r\".\"LANES\" = 2")]
        public void SerializedQueryParsesBackToTheSameQuery(string text)
        {
            Assert.Equal(text, Query.Parse(text).Serialize());
        }

        [Fact]
        public void SmallestLongAndMillisecondsSurviveParseAndSerialize()
        {
            // long.MinValue has no positive counterpart, so the literal must come back as one
            // negative number; minus applied to 9223372036854775808 would overflow a long.
            string smallestLong = "SELECT \"r\".\"FID\" FROM \"ROADS\" \"r\" WHERE \"r\".\"FID\" = -9223372036854775808";
            Assert.Equal(smallestLong, Query.Parse(smallestLong).Serialize());

            string timestamp = "SELECT \"r\".\"FID\" FROM \"ROADS\" \"r\" WHERE \"r\".\"OPENED\" = TIMESTAMP '2020-01-02 10:00:00.570'";
            Assert.Equal(timestamp, Query.Parse(timestamp).Serialize());
        }

        [Fact]
        public void OrInsideAndKeepsItsBrackets()
        {
            var lanes = new QField(Roads, "LANES");
            Condition condition = (lanes == 1 | lanes == 2) & Condition.IsNull(new QField(Roads, "CLOSED"));

            Assert.Equal("(\"r\".\"LANES\" = 1 OR \"r\".\"LANES\" = 2) AND \"r\".\"CLOSED\" IS NULL", condition.Serialize());
        }

        [Fact]
        public void MalformedQueryTextIsRejected()
        {
            Assert.ThrowsAny<QueryParsingException>(() => Query.Parse("SELECT FROM WHERE"));
        }
    }
}
