/*
 * Adds a nullable boolean UseUndetectable column to Campaigns and records the resulting model. Up
 * adds the column and Down drops it; nothing else in the schema changes. Rows that already exist
 * get NULL in the new column, so code reading a campaign must treat a missing value separately
 * from true or false. The model recorded in BuildTargetModel names its entity types under
 * ChocalateTruffleDAL, while the tables keep the names given by ToTable.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ChocalateTruffleDAL.Migrations.SocialBotSqliteDBContextMigration
{
    /// <summary>
    /// The timestamp in this ID is later than V1.1.7's, so EF Core applies this migration after the
    /// column rename and expects the renamed foreign key column to exist.
    /// </summary>
    [DbContext(typeof(SocialBotSqliteDBContext))]
    [Migration("20230707091517_V1.1.8")]
    public class V118 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No default value is given, so after Up every existing campaign holds NULL here. For
            // example, 4 stored campaigns read back with UseUndetectable null, not false. Adding a
            // nullable column without constraints is a plain ALTER TABLE ADD COLUMN on SQLite, so
            // no table rebuild is needed.
            migrationBuilder.AddColumn<bool>(
                name: "UseUndetectable",
                table: "Campaigns",
                type: "INTEGER",
                nullable: true);
        }

        /// <summary>
        /// Dropping the column discards its stored values. Running Up again restores the column
        /// with every row NULL, not the earlier true or false values.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "UseUndetectable",
                table: "Campaigns");
        }

        /// <summary>
        /// Lists all five tables as they stand after Up. Apart from the new Campaign property,
        /// their columns, keys, indexes and relationships match V1.1.7's model.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "7.0.5");

            modelBuilder.Entity("ChocalateTruffleDAL.Campaign", b =>
                {
                    // Caller-supplied string key of at most 50 characters; nothing generates it.
                    b.Property<string>("ID")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    b.Property<int>("AutoGenerateIntervalInMinutes")
                        .HasColumnType("INTEGER");

                    b.Property<int>("AutoGeneratePostCount")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AutoGeneratePosts")
                        .HasColumnType("INTEGER");

                    b.Property<int>("AutoPostIntervalInMinutes")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AutoPostOnSocialMedia")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("CampaignExpiresOn")
                        .HasColumnType("TEXT");

                    // CampaignType is required TEXT with no length limit in the model.
                    b.Property<string>("CampaignType")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("CreateOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(300)
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("LastPostCreatedOn")
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("LastPostSentOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("PromotionalLinks")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<int>("RewriteArticleLengthInWords")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("RewriteTheArticle")
                        .HasColumnType("INTEGER");

                    // The renamed foreign key column from V1.1.7, still required, so every
                    // campaign must name an existing channel.
                    b.Property<string>("SocialMediaTargetChannelChannelName")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<int>("StaleDays")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Title")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    // A bool? stored as INTEGER gives three states: NULL, 0 and 1. Only this
                    // Campaign property is nullable among the booleans.
                    b.Property<bool?>("UseUndetectable")
                        .HasColumnType("INTEGER");

                    b.HasKey("ID");

                    // Index on the channel link that supports channel lookups and cascade deletes.
                    b.HasIndex("SocialMediaTargetChannelChannelName");

                    b.ToTable("Campaigns");
                });

            modelBuilder.Entity("ChocalateTruffleDAL.DAL.Attachment", b =>
                {
                    b.Property<string>("ID")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    // Every attachment must reference an existing campaign ID.
                    b.Property<string>("CampaignReferencedID")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(250)
                        .HasColumnType("TEXT");

                    b.Property<string>("FileShortcut")
                        .IsRequired()
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.HasKey("ID");

                    b.HasIndex("CampaignReferencedID");

                    b.ToTable("Attachments");
                });

            modelBuilder.Entity("ChocalateTruffleDAL.Post", b =>
                {
                    // SQLite assigns this integer key when the row is inserted.
                    b.Property<int>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("CampaignID")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("CreatedOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("Keywords")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("LastPostedOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("PostURL")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    // As elsewhere, the maximum length lives only in the model and is not checked
                    // by SQLite or on save.
                    b.Property<string>("SocialPostContent")
                        .IsRequired()
                        .HasMaxLength(65535)
                        .HasColumnType("TEXT");

                    b.Property<string>("SocialPostImageLink")
                        .IsRequired()
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("SourceDate")
                        .HasColumnType("TEXT");

                    b.Property<string>("SourceTitle")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("Title")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.HasKey("id");

                    b.HasIndex("CampaignID");

                    b.ToTable("Posts");
                });

            modelBuilder.Entity("ChocalateTruffleDAL.Setting", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // SettingName has no unique index, so settings lookups by name may meet
                    // duplicates.
                    b.Property<string>("SettingName")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("SettingValue")
                        .IsRequired()
                        .HasMaxLength(250)
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.ToTable("Settings");
                });

            modelBuilder.Entity("ChocalateTruffleDAL.SocialChannel", b =>
                {
                    // String primary key of up to 100 characters, referenced by Campaigns through
                    // SocialMediaTargetChannelChannelName.
                    b.Property<string>("ChannelName")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    // Keys are kept together in one TEXT value; the schema itself does not split
                    // or count them.
                    b.Property<string>("APIKeysCommaSeparated")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("ArticleCreationPrompt")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("KeywordGenerationPrompt")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("OtherPlatformPostCommand")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("Platform")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("TitleCreationPrompt")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.HasKey("ChannelName");

                    b.ToTable("SocialChannels");
                });

            modelBuilder.Entity("ChocalateTruffleDAL.Campaign", b =>
                {
                    // Deleting a channel cascades to its campaigns and, through them, to their
                    // posts and attachments.
                    b.HasOne("ChocalateTruffleDAL.SocialChannel", "SocialMediaTargetChannel")
                        .WithMany()
                        .HasForeignKey("SocialMediaTargetChannelChannelName")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("SocialMediaTargetChannel");
                });

            modelBuilder.Entity("ChocalateTruffleDAL.DAL.Attachment", b =>
                {
                    // Required, cascading link with no collection on the Campaign side.
                    b.HasOne("ChocalateTruffleDAL.Campaign", "CampaignReferenced")
                        .WithMany()
                        .HasForeignKey("CampaignReferencedID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("CampaignReferenced");
                });

            modelBuilder.Entity("ChocalateTruffleDAL.Post", b =>
                {
                    // Pairs Post.Campaign with Campaign.GeneratedPosts, so both sides describe one
                    // relationship.
                    b.HasOne("ChocalateTruffleDAL.Campaign", "Campaign")
                        .WithMany("GeneratedPosts")
                        .HasForeignKey("CampaignID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Campaign");
                });

            modelBuilder.Entity("ChocalateTruffleDAL.Campaign", b =>
                {
                    // Finishes the Campaign side of the Post relationship declared above.
                    b.Navigation("GeneratedPosts");
                });
#pragma warning restore 612, 618
        }
    }
}
