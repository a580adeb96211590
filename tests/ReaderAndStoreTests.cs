// Shared readers and stores the core library assembles: the CSV/TSV readers behind the data-file,
// auto-provisioning and data-sync jobs, the user-settings export reports, the domain cache store.
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace SelvaTor.Tests
{
    public class ReaderAndStoreTests
    {
        [Fact]
        public void Csv_and_tsv_readers_keep_quoted_separators_and_doubled_quotes()
        {
            string csv = Path.GetTempFileName();
            string tsv = Path.GetTempFileName();
            File.WriteAllText(csv, "givenName,department\r\n\"Jo \"\"JJ\"\"\",\"Sales, EMEA\"\r\n");
            File.WriteAllText(tsv, "givenName\tdepartment\nAnna\tSales, EMEA\n");
            try
            {
                CsvRow row = new CsvRow();
                using (CsvFileReader reader = new CsvFileReader(csv))
                {
                    Assert.True(reader.ReadRow(row));
                    Assert.True(reader.ReadRow(row));
                    Assert.Equal(new[] { "Jo \"JJ\"", "Sales, EMEA" }, row.ToArray());
                    Assert.False(reader.ReadRow(row));
                }
                using (TsvFileReader reader = new TsvFileReader(tsv))
                {
                    reader.ReadRow(row);
                    Assert.True(reader.ReadRow(row));
                    Assert.Equal(new[] { "Anna", "Sales, EMEA" }, row.ToArray());
                }
            }
            finally
            {
                File.Delete(csv);
                File.Delete(tsv);
            }
        }

        [Fact]
        public void Tsv_reader_keeps_an_empty_last_column()
        {
            string tsv = Path.GetTempFileName();
            File.WriteAllText(tsv, "givenName\tsn\tdepartment\nAnna\tSmith\t\n");
            try
            {
                CsvRow row = new CsvRow();
                using (TsvFileReader reader = new TsvFileReader(tsv))
                {
                    reader.ReadRow(row);
                    Assert.True(reader.ReadRow(row));
                    Assert.Equal(new[] { "Anna", "Smith", "" }, row.ToArray());
                }
            }
            finally
            {
                File.Delete(tsv);
            }
        }

        [Fact]
        public void Tab_separated_provisioning_source_gives_its_column_names()
        {
            string tsv = Path.GetTempFileName();
            File.WriteAllText(tsv, "givenName\tsn\ttermDate\nAnna\tSmith\t2026-12-14\n");
            try
            {
                Assert.Equal(new[] { "givenName", "sn", "termDate" }, new ProvioningSourceFile(tsv, true).ColumnNames);
            }
            finally
            {
                File.Delete(tsv);
            }
        }

        [Fact]
        public void Exported_user_settings_get_text_and_html_reports()
        {
            new ExportSettings().PutSetting("coreA.export/Exchange/Mailbox", "converted");

            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserSettingsExports");
            string text = File.ReadAllText(Path.Combine(dir, "UserSettingsExports.txt"));
            Assert.Contains("User: coreA.export\r\n  Exchange/Mailbox: converted\r\n", text);
            Assert.Contains("<td>Exchange/Mailbox</td>", File.ReadAllText(Path.Combine(dir, "UserSettingsExports.html")));
        }

        [Fact]
        public void Domain_cache_store_gives_back_a_saved_domain_and_a_users_groups()
        {
            AdDomainCacheFile store = AdDomainCacheFile.getInstance("corea.example");
            AdDomainConfig domain = new AdDomainConfig { ConfiguredName = "corea.example", DomainFQDN = "corea.example", DomainNetbiosName = "COREA" };
            domain.Users.Add(new AdUser { SAMAccountName = "jdoe", MemberOf = new[] { "Sales" }.ToList() });
            store.addOrUpdateDomain(domain);

            Assert.Equal("corea.example", store.getDomain(null, null, "corea").DomainFQDN);
            Assert.Equal(new[] { "Sales" }, store.getUserGroups(domain, "JDOE", null).ToArray());
            store.deleteDomain(domain);
            Assert.Null(store.getDomain("corea.example", null, null));
        }

        [Fact]
        public void Domain_cache_counts_a_completed_import_as_a_discovery_run()
        {
            AdDomainCacheFile store = AdDomainCacheFile.getInstance("corea.discovered");
            Assert.False(store.isDiscoveryRun());
            // With no directory to read, the import saves an empty list and completes.
            store.importUpnSuffixes();
            Assert.True(store.isDiscoveryRun());
        }

        [Fact]
        public void Domain_cache_gives_back_saved_text_values_after_a_restart()
        {
            // A cache file as save() writes it: items in name order, plain text kept as text.
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "corea.restart");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "cached_data.xml"), new System.Xml.Linq.XElement(IdentConstants.CACHE_DATA,
                new CacheItem("A_EMPTY", "").toXml(), new CacheItem("B_COMPANY", "R&D").toXml()).ToString());

            Assert.Equal("R&D", CacheManager.getInstance("corea.restart").getCacheItem("B_COMPANY").Value);
        }
    }
}
