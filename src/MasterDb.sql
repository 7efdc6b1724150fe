-- The master song database: one row a song. Renamer joins the first four columns with "-".
CREATE TABLE MasterDb (
    disk TEXT NOT NULL,
    track TEXT NOT NULL,
    artist TEXT,
    title TEXT
);
